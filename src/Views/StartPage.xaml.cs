/*
 * Shows the start menu, and each of its four button handlers only moves to another page. Pressing
 * New User Game, New Computer Game, Settings or Help calls NavigationService.Navigate with that
 * page's relative URI. No data is handed to the target page, so each page starts from its own
 * state or saved settings.
 */
using System;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Knight_Moves
{
    public partial class StartPage : PhoneApplicationPage
    {
        public StartPage()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Game mode is chosen by the page opened here, not by a value passed along.
        /// </summary>
        private void btnNewUserGame_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("//Views/UserMovePage.xaml", UriKind.Relative));
        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("//Views/Settings.Xaml", UriKind.Relative));
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("//Views/Help.Xaml", UriKind.Relative));
        }

        private void btnNewComputerGame_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("//Views/ComputerMovePage.Xaml", UriKind.Relative));
        }
        #endregion
    }
}
