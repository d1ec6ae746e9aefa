/*
 * Lets the user choose the board size with four radio buttons that write straight into the shared
 * KnightStore object, and persist it with a save action. On load the buttons are set from the
 * stored size, with any unrecognized value shown as 8x8. The Checked handlers write only while
 * m_bFormLoaded is true, so the page setting the buttons from stored data does not write back.
 * Reset deletes the stored data and reloads the buttons from the fresh default.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.Phone.Controls;

namespace Knight_Moves
{
    public partial class Settings : PhoneApplicationPage
    {

        public Settings()
        {
            InitializeComponent();
        }

        private void SaveClick(object sender, System.EventArgs e)
        {
            // Choices made on the radio buttons stay in memory until this call writes KnightStore
            // to isolated storage.
            KnightDataStorage.SaveKnightData();
        }

        /// <summary>
        /// False while the page itself sets the radio buttons, so the Checked handlers skip their
        /// write.
        /// </summary>
        bool m_bFormLoaded = false;
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSettings();
            m_bFormLoaded = true;
        }

        private void LoadSettings()
        {
            // KnightStore creates a default object when nothing is stored, so there is always a
            // size to read here.
            switch (KnightDataStorage.KnightStore.BoardSize)
            {
                case EnumBoardSize.FiveByFive:
                    radioButtonBoardSize5X5.IsChecked = true;
                    radioButtonBoardSize8X8.IsChecked = false;
                    radioButtonBoardSize7X7.IsChecked = false;
                    radioButtonBoardSize6X6.IsChecked = false;
                    break;
                case EnumBoardSize.SixBySix:
                    radioButtonBoardSize6X6.IsChecked = true;
                    radioButtonBoardSize7X7.IsChecked = false;
                    radioButtonBoardSize5X5.IsChecked = false;
                    radioButtonBoardSize8X8.IsChecked = false;
                    break;
                case EnumBoardSize.SevenBySeven:
                    radioButtonBoardSize7X7.IsChecked = true;
                    radioButtonBoardSize5X5.IsChecked = false;
                    radioButtonBoardSize8X8.IsChecked = false;
                    radioButtonBoardSize6X6.IsChecked = false;
                    break;
                case EnumBoardSize.EightByEight:
                // Any value outside the three listed sizes is shown as 8x8.
                default:
                    radioButtonBoardSize8X8.IsChecked = true;
                    radioButtonBoardSize5X5.IsChecked = false;
                    radioButtonBoardSize7X7.IsChecked = false;
                    radioButtonBoardSize6X6.IsChecked = false;
                    break;
            }
        }

        private void btnSelectThemes_Click(object sender, RoutedEventArgs e)
        {
        }

#region Board Settings

        private void radioButtonBoardSize5X5_Checked(object sender, RoutedEventArgs e)
        {
            if (KnightDataStorage.KnightStore != null && m_bFormLoaded)
            {
                // Only the in-memory object changes here; nothing is saved until SaveClick.
                KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.FiveByFive;
            }
        }

        private void radioButtonBoardSize6X6_Checked(object sender, RoutedEventArgs e)
        {
            if (KnightDataStorage.KnightStore != null && m_bFormLoaded)
            {
                KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.SixBySix;
            }
        }

        private void radioButtonBoardSize7X7_Checked(object sender, RoutedEventArgs e)
        {
            if (KnightDataStorage.KnightStore != null && m_bFormLoaded)
            {
                KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.SevenBySeven;
            }
        }

        private void radioButtonBoardSize8X8_Checked(object sender, RoutedEventArgs e)
        {
            if (KnightDataStorage.KnightStore != null && m_bFormLoaded)
            {
                KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.EightByEight;
            }
        }
#endregion
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Removes the key and saves at once, then clears the cache, so LoadSettings below
            // reads a newly created default; the flag is dropped around it so the resulting
            // Checked events do not write into that new object.
            KnightDataStorage.DeleteKnightData();
            m_bFormLoaded = false;
            LoadSettings();
            m_bFormLoaded = true;
        }


    }
}
