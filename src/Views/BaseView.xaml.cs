/*
 * Base page for the board views: it builds a square Grid of Button cells and redraws it from a
 * ProgressReport. LoadResources must run first, since it caches the styles and brushes and wires
 * the BackgroundWorker handlers. UpdateReport computes one ButtonAttributes entry per cell, on the
 * worker or inline, and AddButtonsToGrid then replaces the grid's children with buttons built from
 * those entries, falling back to DisplayChessBoard's plain board when no moves were made. Cell
 * indices are row * side + column and are stored in each button's Tag.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Microsoft.Phone.Controls;

namespace Knight_Moves
{
    public partial class  BaseView : PhoneApplicationPage
    {
        /// <summary>
        /// One entry per board cell, indexed like the buttons' Tag; reused on every redraw and
        /// shared between DoWork and AddButtonsToGrid.
        /// </summary>
        private ButtonAttributes[] m_btnAttributeArray = new ButtonAttributes[Constants.SIZEOFBOARD()];
        private BackgroundWorker m_BackGroundWorkerThread = new BackgroundWorker();

        public BaseView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Guards LoadResources so resources load and worker handlers are attached once; attaching
        /// them twice would run DoWork and the grid rebuild twice per report.
        /// </summary>
        bool m_bPageLoaded = false;
        /// <summary>
        /// Cell styles looked up by key from the application resources in LoadResources; null until
        /// that runs.
        /// </summary>
        public Style m_styleGrayCell,
                        m_styleWhiteCell,
                        m_StyleYellowCell,
                        m_StyleGreenCell,
                        m_StyleDarkGray,
                        m_StyleBlue,
                        m_StyleNotAllowed5X5,
                        m_StyleNotAllowed7X7;
        /// <summary>
        /// Gradient brushes cached from the application resources together with the styles.
        /// </summary>
        public LinearGradientBrush m_brushLime, m_brushRed;

        protected void LoadResources()
        {
            if (!m_bPageLoaded)
            {
                m_styleGrayCell = (Style)Application.Current.Resources["ButtonStyle_ChessCellGray"];
                m_styleWhiteCell = (Style)Application.Current.Resources["ButtonStyle_ChessCell"];
                m_StyleGreenCell = (Style)Application.Current.Resources["ButtonStyle_Green"];
                m_StyleYellowCell = (Style)Application.Current.Resources["ButtonStyle_BrightYellow"];
                m_StyleDarkGray = (Style)Application.Current.Resources["ButtonStyle_DarkGray"];
                m_StyleBlue = (Style)Application.Current.Resources["ButtonStyle_Blue"];

                m_brushLime = (LinearGradientBrush)Application.Current.Resources["Brush_LimeGreenFill"];
                m_brushRed = (LinearGradientBrush)Application.Current.Resources["Brush_RedGradientFill"];

                m_StyleNotAllowed5X5 = (Style)Application.Current.Resources["ButtonStyle_NotAllowed5X5"];
                m_StyleNotAllowed7X7 = (Style)Application.Current.Resources["ButtonStyle_NotAllowed7X7"];

                m_BackGroundWorkerThread.WorkerSupportsCancellation = true;
                // The completed handler does the grid rebuild, so the worker's DoWork only fills
                // the attribute array.
                m_BackGroundWorkerThread.DoWork += new DoWorkEventHandler(BackGroundWorkerThread_DoWork);
                m_BackGroundWorkerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackGroundWorkerThread_RunWorkerCompleted);

                m_bPageLoaded = true;
            }
        }

        /// <summary>
        /// Adds one row and one column per cell on a side, all the same length: the smaller of the
        /// grid's actual width and height divided by that count, keeping the board square. Example:
        /// 480 by 600 with 8 cells per side gives 60-pixel cells. Definitions are appended, so a
        /// second call adds another set, and before layout the actual sizes are 0, giving
        /// zero-length cells.
        /// </summary>
        protected void CreateGridPattern(Grid gridChessBoard)
        {
            int nNumberOfCells = Constants.SIZEOFONESIDE();

            GridLength cellLength = new GridLength((gridChessBoard.ActualWidth < gridChessBoard.ActualHeight ? gridChessBoard.ActualWidth : gridChessBoard.ActualHeight) / nNumberOfCells);

            for (int counter = 0; counter < nNumberOfCells; counter++)
            {
                gridChessBoard.RowDefinitions.Add(new RowDefinition { Height = cellLength });
            }
            for (int counter = 0; counter < nNumberOfCells; counter++)
            {
                gridChessBoard.ColumnDefinitions.Add(new ColumnDefinition { Width = cellLength });
            }

            gridChessBoard.HorizontalAlignment = HorizontalAlignment.Center;
            gridChessBoard.VerticalAlignment = VerticalAlignment.Center;            
        }

        /// <summary>
        /// Draws the empty board: cells where row + column is even get the white style; the others
        /// get a disabled not-allowed style on 5x5 and 7x7 boards and the plain gray style on other
        /// sizes. Example on 5x5: row 0, column 1 sums to 1, so cell 1 is disabled.
        /// </summary>
        protected void DisplayChessBoard(Grid gridChessBoard)
        {
            int nTotalNumberOfCells = Constants.SIZEOFONESIDE();
            gridChessBoard.Children.Clear();

            for (int row = 0; row < nTotalNumberOfCells; row++)
            {
                for (int column = 0; column < nTotalNumberOfCells; column++)
                {
                    Button btn = new Button();
                    // Tag holds the cell index; on an 8x8 board row 2, column 3 gives 19.
                    btn.SetValue(FrameworkElement.TagProperty, row * nTotalNumberOfCells + column);

                    if ((row + column) % 2 == 0)
                    {
                        btn.Style = m_styleWhiteCell;
                    }
                    else
                    {
                        if (nTotalNumberOfCells == 5)
                        {
                            btn.Style = m_StyleNotAllowed5X5;
                            btn.IsEnabled = false;
                        }
                        else if (nTotalNumberOfCells == 7)
                        {
                            btn.Style = m_StyleNotAllowed7X7;
                            btn.IsEnabled = false;
                        }
                        else
                            btn.Style = m_styleGrayCell;
                    }
                    Grid.SetColumn(btn, column);
                    Grid.SetRow(btn, row);
                    gridChessBoard.Children.Add(btn);
                }
            }
        }

        /// <summary>
        /// Climbs the visual tree from obj until it reaches a Button or runs out of parents,
        /// returning that Button or null, so an element inside a button's template resolves to the
        /// button that contains it.
        /// </summary>
        protected DependencyObject GetCustomTemplateControl(DependencyObject obj)
        {
            DependencyObject control = null;
            if (obj == null || obj is Button)
            {
                control = obj;
            }
            else
            {
                control = GetCustomTemplateControl(VisualTreeHelper.GetParent(obj));
            }
            return control;
        }

        /// <summary>
        /// Grid from the last UpdateReport call and move count from the last DoWork;
        /// AddButtonsToGrid reads both.
        /// </summary>
        Grid m_PassedGrid;
        int m_NumberOfMovesMade = 0;
        /// <summary>
        /// With bSeparateThread the attributes are computed on the worker and the grid is rebuilt
        /// in its completed handler; a report arriving while the worker is busy is not queued, so
        /// only the running one is drawn. Otherwise both steps run inline on the caller's thread.
        /// m_PassedGrid is set first in either case so the rebuild targets this grid.
        /// </summary>
        internal void UpdateReport(ProgressReport report, Grid gridChessBoard, bool bSeparateThread = true)
        {
            m_PassedGrid = gridChessBoard;
            if (bSeparateThread)
            {
                if (!m_BackGroundWorkerThread.IsBusy)
                {
                    m_BackGroundWorkerThread.RunWorkerAsync(report);
                }
            }
            else
            {
                DoWork(report);
                AddButtonsToGrid();
            }
        }

        private void BackGroundWorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            AddButtonsToGrid();
        }

        private void BackGroundWorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            ProgressReport workerArgument = (ProgressReport)(e.Argument);
            DoWork(workerArgument);
        }

        private void DoWork(ProgressReport report)
        {
                // A null report leaves the array as it was with a move count of 0, which makes
                // AddButtonsToGrid draw the plain board.
                m_NumberOfMovesMade = 0;
                if (report != null)
                {
                    m_NumberOfMovesMade = report.m_nStackKnightPassageSoFar.Count;
                    for (int index = 0; index < m_btnAttributeArray.Length; index++)
                    {
                        m_btnAttributeArray[index] = null;
                        m_btnAttributeArray[index] = new ButtonAttributes();
                        m_btnAttributeArray[index].CellValue = index;

                        if (report.m_nStackKnightPassageSoFar != null && report.m_nStackKnightPassageSoFar.Count > 0 && report.m_nStackKnightPassageSoFar.Contains(index))
                        {
                            int seqCount = 0;
                            int moveNumber = 0;
                            // A stack enumerates from the latest push down to the first, so
                            // seqCount counts back from the knight's current cell.
                            foreach (var item in report.m_nStackKnightPassageSoFar)
                            {
                                if (item == index)
                                {
                                    // Example: cells 10, 27, 44 pushed in that order give Count 3
                                    // and enumeration 44, 27, 10; cell 44 gets move 3, cell 27
                                    // move 2 and cell 10 move 1.
                                    moveNumber = report.m_nStackKnightPassageSoFar.Count - seqCount;
                                    break;
                                }
                                seqCount++;
                            }
                            // seqCount 0 is the current cell (yellow), seqCount Count - 1 the
                            // starting cell (blue), and anything between is dark gray; a one-move
                            // tour meets the first test, so its only cell is yellow.
                            if (seqCount == 0)
                            {
                                SetAppropriateCellButton(moveNumber, index, m_StyleYellowCell, m_btnAttributeArray);
                            }
                            else if (seqCount == report.m_nStackKnightPassageSoFar.Count - 1)
                            {
                                SetAppropriateCellButton(moveNumber, index, m_StyleBlue, m_btnAttributeArray);
                            }
                            else
                            {
                                SetAppropriateCellButton(moveNumber, index, m_StyleDarkGray, m_btnAttributeArray);
                            }
                        }
                        else if (report.m_nStackChildren != null && report.m_nStackChildren.Count > 0 && report.m_nStackChildren.Contains(index))
                        {
                            // -1 means no label: legal target cells get the green style and stay
                            // enabled.
                            SetAppropriateCellButton(-1, index, m_StyleGreenCell, m_btnAttributeArray);
                        }
                        else
                        {
                            // Cells neither visited nor legal get the white or gray checkerboard
                            // style and stay enabled.
                            int numberOfCellsOnEitherSide = Constants.SIZEOFONESIDE();
                            int row = index / numberOfCellsOnEitherSide;
                            int column = index % numberOfCellsOnEitherSide;

                            if ((column + row) % 2 == 0)
                            {
                                m_btnAttributeArray[index].Style = m_styleWhiteCell;
                            }
                            else
                            {
                                m_btnAttributeArray[index].Style = m_styleGrayCell;                                                            
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Sets the style and, for a real move number, the label; numbered cells other than the
        /// yellow current cell are disabled, so among visited cells only the current one stays
        /// tappable.
        /// </summary>
        private void SetAppropriateCellButton(int nMoveNumber, int nCellIndex, Style style, ButtonAttributes[] btnArray)
        {
            btnArray[nCellIndex].Style = style;
            if (nMoveNumber != -1)
            {
                btnArray[nCellIndex].Content = nMoveNumber.ToString();
                if (m_StyleYellowCell != style)
                {
                    btnArray[nCellIndex].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Replaces every child of the grid with new buttons built in row-major order from
        /// m_btnAttributeArray, copying style, label, enabled state and the cell index into Tag.
        /// With zero moves it draws the plain board instead.
        /// </summary>
        private void AddButtonsToGrid()
        {
            if (m_NumberOfMovesMade == 0)
            {
                DisplayChessBoard(m_PassedGrid);
                return;
            }

            int nTotalNumberOfCells = Constants.SIZEOFONESIDE();
            m_PassedGrid.Children.Clear();

            for (int row = 0; row < nTotalNumberOfCells; row++)
            {
                for (int column = 0; column < nTotalNumberOfCells; column++)
                {
                    int rowColumnFiguredCellNumber = row * nTotalNumberOfCells + column;
                    Button btn = new Button();
                    btn.Style = m_btnAttributeArray[rowColumnFiguredCellNumber].Style;
                    btn.Content = m_btnAttributeArray[rowColumnFiguredCellNumber].Content;
                    btn.IsEnabled = m_btnAttributeArray[rowColumnFiguredCellNumber].Enabled;
                    btn.SetValue(FrameworkElement.TagProperty, m_btnAttributeArray[rowColumnFiguredCellNumber].CellValue);

                    Grid.SetColumn(btn, column);
                    Grid.SetRow(btn, row);
                    m_PassedGrid.Children.Add(btn);
                }
            }
        }

        private void LogTimeTaken(long nTimeTaken, string strMessage)
        {
            strMessage = strMessage.PadRight(40);
        }
    }

#region Utility Class
    /// <summary>
    /// Per-cell record filled by DoWork and turned into a Button by AddButtonsToGrid; it starts
    /// with an empty label, enabled, a null style and cell index -1 until DoWork sets it.
    /// </summary>
    class ButtonAttributes
    {
        public Style Style;
        public string Content;
        public bool Enabled;
        public int CellValue;
        public ButtonAttributes()
        {
            Content = string.Empty;
            Enabled = true;
            CellValue = -1;
        }
    }
#endregion
}
