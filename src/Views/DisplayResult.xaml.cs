/*
 * Shows an end-of-game message and score and offers navigation to a new game or to the start page.
 * Message and Score are copied into the text blocks only when the page is navigated to, so they
 * must be set before that.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;

namespace Knight_Moves
{
    public partial class DisplayResult : PhoneApplicationPage
    {
        public DisplayResult()
        {
            InitializeComponent();
        }

        public string Message { get; set; }
        public string Score { get; set; }

        private void btnNewGame_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("//Views/UserMovePage.xaml", UriKind.Relative));
        }

        private void btnMainMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("//Views/StartPage.Xaml", UriKind.Relative));
        }

        private void btnReplay_Click(object sender, RoutedEventArgs e)
        {
            // Replay does exactly what New Game does, navigating to UserMovePage.
            this.btnNewGame_Click(sender, e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            textBlockMessage.Text = Message;
            textScore.Text = Score;
            base.OnNavigatedTo(e);
        }
    }
}
