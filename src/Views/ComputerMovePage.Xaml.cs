using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Navigation;

namespace Knight_Moves
{
    public partial class ComputerMovePage : BaseView
    {
        // Page Loaded Flag.
        private bool m_bPageLoaded = false;
        // BackGround Tread Is Defined Class Level.
        private BackgroundWorker m_BackGroundWorkerThread = new BackgroundWorker();
        // Time Taken To Solve Puzzle.
        private DateTime m_StartTime;
        // Reset Or Main Menu Asked For While The Search Was Running, Carried Out Once It Has Stopped.
        private Action m_PendingAction = null;

        /// <summary>
        /// The constructor wires every worker handler once, so each later RunWorkerAsync reuses the
        /// same three handlers.
        /// </summary>
        public ComputerMovePage()
        {
            // Required To Initialize Base Class.
            base.InitializeComponent();

            // Actually Call InitializeComponent
            InitializeComponent();

            // Initialize Background Worker Thread Operations
            m_BackGroundWorkerThread.WorkerReportsProgress = true;
            // Without this flag CancelAsync would throw, and the Main Menu and Reset buttons both
            // depend on it.
            m_BackGroundWorkerThread.WorkerSupportsCancellation = true;
            m_BackGroundWorkerThread.DoWork += 
                new DoWorkEventHandler(this.BackGroundWorkerThread_DoWork);
            m_BackGroundWorkerThread.ProgressChanged += 
                new ProgressChangedEventHandler(this.BackGroundWorkerThread_ProgressChanged);
            m_BackGroundWorkerThread.RunWorkerCompleted += 
                new RunWorkerCompletedEventHandler(this.BackGroundWorkerThread_RunWorkerCompleted);
        }

        /// <summary>
        /// Load Resources And Board Once, Then Show Whether The BackGround Thread Is Busy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Load Resources Only One Time.
            if (m_bPageLoaded == false)
            {
                // The flag is set before loading, so coming back to this page keeps the board and
                // counters as they were.
                m_bPageLoaded = true;

                LoadResources();
                CreateGridPattern(this.gridChessBoard);
                DisplayChessBoard(this.gridChessBoard);

                UpdateMovesEvaluatedMessage(0);
            }

            // Loaded also fires when the page is shown again, so the light is recomputed from the
            // worker state each time.
            if (m_BackGroundWorkerThread.IsBusy == true)
                this.EllipseTrafficLight.Fill = m_brushRed;
            else
                this.EllipseTrafficLight.Fill = m_brushLime;
        }

        /// <summary>
        /// Initiate The Operation, Once Cell Is Clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridChessBoard_Tap(object sender, GestureEventArgs e)
        {
            DependencyObject originalSourceElement = e.OriginalSource as DependencyObject;
            // A tap can land on an inner element of a cell, so the tapped element is resolved to
            // the cell template first.
            DependencyObject clickedElement = GetCustomTemplateControl(originalSourceElement);
            if (clickedElement != null)
            {
                // Confirm That Cell Was Tapped.
                object cellIndex = clickedElement.GetValue(FrameworkElement.TagProperty);
                // Only cells carry a Tag, so taps on the grid gaps are ignored here.
                if (cellIndex != null)
                {
                    int nCellIndex = Convert.ToInt32(cellIndex);
                    this.StartOperations(nCellIndex);
                }
            }
        }

        /// <summary>
        /// Actual Start Operation, Called After Cell Is Tapped.
        /// </summary>
        /// <param name="nCellIndex"></param>
        private void StartOperations(int nCellIndex)
        {
            // A tap while a search is running is ignored, because RunWorkerAsync would throw on a
            // busy worker.
            if (!m_BackGroundWorkerThread.IsBusy)
            {
                this.EllipseTrafficLight.Fill = m_brushRed;
                // The start time is taken here, on the UI thread, and ElapsedTime measures from it
                // on every progress report.
                m_StartTime = DateTime.Now;

                m_BackGroundWorkerThread.RunWorkerAsync(nCellIndex);
            }

        }

        /// <summary>
        /// Main Menu Clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMainMenu_Click(object sender, RoutedEventArgs e)
        {
            // Navigation happens only when the worker has stopped, so no completion handler runs
            // against a page that has been left.
            bool bWasForcedCancel = CancelBackGroundThread();

            if (bWasForcedCancel == false)
                this.NavigationService.Navigate(new Uri("//Views/StartPage.Xaml", UriKind.Relative));
            else
            {
                this.txtMessage.Text = Constants.THREAD_BUSY_MESSAGE;
                m_PendingAction = () => btnMainMenu_Click(sender, e);
            }
        }

        /// <summary>
        /// Resets The Problem, If Already Operation Is Progress, Then Its Cancelled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Async Call To Busy Thread, Main Calculation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackGroundWorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // The argument is the boxed cell index passed from StartOperations, so the cast needs
            // an int.
            int nFirstCell = (int)e.Argument;
            ComputerMoves moves = new ComputerMoves();
            // The search uses a fresh ComputerMoves each time, so nothing carries over from an
            // earlier run.
            moves.KnightsPassage(nFirstCell, worker, e);
        }

        /// <summary>
        /// Gets Called, When Progress Report Is Sent From The Async Method.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackGroundWorkerThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e != null && e.UserState != null)
            {
                // UserState holds a snapshot copy made on the worker thread, so the UI never reads
                // the live stack.
                ProgressReport report = e.UserState as ProgressReport;
                if (report != null)
                {
                    this.UpdateDisplay(report);
                }
            }
        }

        /// <summary>
        /// Gets Called When The Async Operation Gets Finished. Updates The Final Values On The Screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackGroundWorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e != null)
            {
                // Cancellation is checked before Result, because reading Result after a cancel or
                // an error throws.
                if (e.Cancelled == true)
                {
                    this.txtMessage.Text = Constants.OPERATION_CANCELLED;
                }
                else if (e.Error != null)
                {
                    this.txtMessage.Text = "Error: " + e.Error.Message;
                }
                else
                {
                    ProgressReport report = e.Result as ProgressReport;
                    if (report != null)
                    {
                        // A full tour is a stack that holds every cell once, for example 25
                        // entries on a 5 by 5 board.
                        if (report.m_nStackKnightPassageSoFar.Count == Constants.SIZEOFBOARD())
                        {
                            txtMessage.Foreground = new SolidColorBrush(Colors.White);
                            this.txtMessage.Text = Constants.SUCCESS_SOLUTIONFOUND;
                        }
                        else
                        {
                            txtMessage.Foreground = new SolidColorBrush(Colors.Red);
                            this.txtMessage.Text = Constants.FAILURE_SOLUTIONFOUND;
                        }

                        this.UpdateMovesEvaluatedMessage(report.m_nCounter);
                    }
                }
            }

            // The light turns back to lime in every outcome, including cancel and error.
            this.EllipseTrafficLight.Fill = m_brushLime;

            // IsBusy is already false here, so a pending Reset or Main Menu now goes through.
            if (m_PendingAction != null)
            {
                Action pendingAction = m_PendingAction;
                m_PendingAction = null;
                pendingAction();
            }
        }

        /// <summary>
        /// User Requested To Cancel Th Operation, As He Wants To Start A New Process.
        /// </summary>
        /// <returns></returns>
        private bool CancelBackGroundThread()
        {
            if (m_BackGroundWorkerThread.IsBusy == true)
            {
                // The request is only a flag; the search loop checks it once per step.
                m_BackGroundWorkerThread.CancelAsync();
            }

            // IsBusy is cleared only when RunWorkerCompleted runs on the UI thread, so waiting
            // here would block it. True means the worker is still running, and callers then show
            // the busy message and leave their action to RunWorkerCompleted.
            return (m_BackGroundWorkerThread.IsBusy);
        }

        /// <summary>
        /// Update Display Either In Forward Manner, Mean The Computer Takes An Active Role To Move
        /// The Knight On A Lucky Guess Or It Goes Into Backtraversal Mode With Depth First Approach.
        /// </summary>
        /// <param name="report"></param>
        private void UpdateDisplay(ProgressReport report)
        {
            this.UpdateLocalElements(report);
            this.UpdateReport(report, this.gridChessBoard, false);
        }

        private void UpdateLocalElements(ProgressReport report)
        {
            txtMessage.Text = ElapsedTime();
            UpdateMovesEvaluatedMessage(report.m_nCounter);
        }

        private string ElapsedTime()
        {
            DateTime Now = DateTime.Now;
            TimeSpan ts = Now.Subtract(m_StartTime);
            // Hours wrap at 24 because only the Hours component of the span is used.
            string sMessage = "Elapsed Time  =  " + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "::" + ts.Seconds.ToString("00");
            
            return (sMessage);
        }

        private void UpdateMovesEvaluatedMessage(long nMovesEvaluated)
        {
            // The count is zero padded, so 1234 shows as 000,001,234.
            txtInformation.Text = "Moves Evaluated  =  " + nMovesEvaluated.ToString("000,000,000");
        }

        /// <summary>
        /// Reset All Data, Clear Board.
        /// </summary>
        private void Reset()
        {
            // The board is redrawn only after the worker has stopped, so a late progress report
            // cannot paint over the reset.
            bool bWasForcedCancel = CancelBackGroundThread();

            if (bWasForcedCancel == false)
            {
                DisplayChessBoard(this.gridChessBoard);

                txtMessage.Foreground = new SolidColorBrush(Colors.White);
                txtMessage.Text = "Click On Any Cell To Start";

                UpdateMovesEvaluatedMessage(0);
            }
            else
            {
                this.txtMessage.Text = Constants.THREAD_BUSY_MESSAGE;
                m_PendingAction = Reset;
            }
        }
    }
}
