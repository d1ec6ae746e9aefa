/*
 * Reacts to taps by setting a border's brush opacity to 100, either on the tapped Border itself or
 * on the Border that directly contains a tapped Rectangle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;

namespace Knight_Moves
{
    public partial class TrialPage : PhoneApplicationPage
    {
        public TrialPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts only when the tapped element itself is a Border; a tap whose original source is a
        /// child element changes nothing.
        /// </summary>
        private void Border_Tap(object sender, GestureEventArgs e)
        {
            DependencyObject originalSourceElement = e.OriginalSource as DependencyObject;
            Border bor = originalSourceElement as Border;
            if (bor != null)
            {
                bor.BorderBrush.Opacity = 100;
            }
        }

        private void Rectangle_Tap(object sender, GestureEventArgs e)
        {
            DependencyObject originalSourceElement = e.OriginalSource as DependencyObject;
            Rectangle rec = originalSourceElement as Rectangle;
            if (rec != null)
            {
                // Only the Rectangle's immediate parent is checked, so a Rectangle nested more
                // deeply changes nothing.
                Border bor = rec.Parent as Border;
                if (bor != null)
                {
                    bor.BorderBrush.Opacity = 100;
                }
            }
        }
    }
}
