/*
 * Shows the help page; its one button handler steps back in the navigation history to the page
 * that opened help.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.Phone.Controls;

namespace Knight_Moves
{
    public partial class Help : PhoneApplicationPage
    {
        public Help()
        {
            InitializeComponent();
        }

        /// <summary>
        /// returns to the previous page
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            base.NavigationService.GoBack();
        }
    }
}
