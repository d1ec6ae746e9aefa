/*
 * Runs a game where the player taps board cells to move the knight, and shows the count, a clock
 * and the result. A tap passes the cell's Tag index to KnightMoveLogic. That object raises an
 * event whose sender is a ProgressReport, and this page redraws the board and its counters from
 * it. The first move starts a one-second DispatcherTimer. When no further move exists, the score
 * and message are computed and the page navigates to DisplayResult. OnNavigatedFrom then copies
 * them into that page.
 */
using System;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Knight_Moves
{
    public partial class UserMovePage : BaseView
    {
        #region declarations

        /// <summary>
        /// Owns the move history and legal-move data; the page reads progress only through the
        /// reports it raises.
        /// </summary>
        KnightMoveLogic m_KnightMovesLogic = new KnightMoveLogic();
        DispatcherTimer m_tmr = new DispatcherTimer();
        string m_strEndGameMessage = string.Empty;
        string m_StrEndGameScore = string.Empty;
        /// <summary>
        /// Set when the timer starts; both the clock display and the time penalty in the score are
        /// measured from it.
        /// </summary>
        DateTime m_StartTime;
        /// <summary>
        /// Guards the one-time setup in PhoneApplicationPage_Loaded.
        /// </summary>
        bool m_bPageLoaded = false;
        #endregion

        #region Constructors
        public UserMovePage()
        {
            // Initializes the base view's parts first, then this page's XAML, so the named
            // elements such as grfChessBoard exist before the handler below can fire.
            base.InitializeComponent();
            InitializeComponent();
            m_tmr.Interval = TimeSpan.FromSeconds(1);
            m_KnightMovesLogic.m_eventOnNewDataAvailable += new EventHandler(m_KnightMovesLogic_m_eventOnNewDataAvailable);
        }
        #endregion

        #region Handlers

        private void m_KnightMovesLogic_m_eventOnNewDataAvailable(Object sender, EventArgs e)
        {
            // The logic object sends the ProgressReport itself as the sender, so it is cast back
            // here.
            ProgressReport report = sender as ProgressReport;

            if (report != null)
                UpdateReport(report, grfChessBoard, true);

            UpdateLocalElements(report);
        }

        private void PhoneApplicationPage_Loaded(Object sender, RoutedEventArgs e)
        {
            // Loaded fires again on returning to this page; the board and the timer are set up
            // only once so the game in progress and its clock survive.
            if (!m_bPageLoaded)
            {
                m_bPageLoaded = true;
                LoadResources();
                CreateGridPattern(grfChessBoard);
                DisplayChessBoard(grfChessBoard);
                DisplayStartMessage();
                StopTimer();
                ResetTimerDisplay();
            }
        }

        private void grfChessBoard_Tap(Object sender, GestureEventArgs e)
        {
            // Climbs from the tapped element to the templated cell control; taps outside a cell
            // give null and are ignored.
            DependencyObject control = GetCustomTemplateControl(e.OriginalSource as DependencyObject);
            if (control != null)
            {
                var TagValue = control.GetValue(TagProperty);
                // The cell's Tag holds its board index as a boxed int; any other Tag type would
                // throw InvalidCastException here.
                int nTag = (int)TagValue;
                m_KnightMovesLogic.NavigateCells(nTag);

                // The timer starts only once the first move is recorded, and the IsEnabled check
                // stops the Tick handler from being added twice.
                if (!m_tmr.IsEnabled && m_KnightMovesLogic.NumberOfMovesMade() > 0)
                    StartTimer();

            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Only when the target is DisplayResult are the end-game text and score handed over;
            // other targets get nothing.
            DisplayResult td = e.Content as DisplayResult;
            if (td != null)
            {
                td.Message = m_strEndGameMessage;
                td.Score = m_StrEndGameScore;
            }
            base.OnNavigatedFrom(e);
        }

        private void btnReset_Click(Object sender, RoutedEventArgs e)
        {
            Reset();
        }

        private void btnUnDoLastMove_Click(Object sender, RoutedEventArgs e)
        {
            m_KnightMovesLogic.UndoLastMove();
        }

        private void tmr_Tick(Object sender, EventArgs e)
        {
            btnElapsedTime.Content = ElapsedTime();
        }
        #endregion

        #region LocalMethods
        private void UpdateLocalElements(ProgressReport report)
        {
            // The count of squares visited so far drives the "Moves Remaining" text.
            UpdateNumberOfMovesRemaining(report.m_nStackKnightPassageSoFar.Count);

            // An empty path, for example after undoing the only move, returns the page to its
            // starting state.
            if (report.m_nStackKnightPassageSoFar.Count == 0)
                Reset();

            // if the game is over then process it.
            if (report.m_nStackChildren.Count == 0 && report.m_nStackKnightPassageSoFar.Count != 0)
            {
                m_StrEndGameScore = CalculateScore(report);

                // A path that covers every square is a full tour and counts as success; anything
                // shorter is a failure.
                if (report.m_nStackKnightPassageSoFar.Count == Constants.SIZEOFBOARD())
                {
                    IndicateEndofGame(true);
                    return;
                }

                IndicateEndofGame(false);

            }
        }

        private void IndicateEndofGame(bool bSuccess)
        {
            StopTimer();
            ResetTimerDisplay();

            if (bSuccess)
                m_strEndGameMessage = Constants.SUCCESS_GAMECOMPLETED;
            else
                m_strEndGameMessage = Constants.FAILURE_GAMEOVER;

            NavigationService.Navigate(new Uri("/Views/DisplayResult.xaml", UriKind.Relative));

        }

        private string CalculateScore(ProgressReport report)
        {
            // The score is moves times MovesMadeMultiplier minus elapsed seconds times
            // TimeTakenMultiplier.
            TimeSpan timediff = DateTime.Now.Subtract(m_StartTime);
            double dblScore = report.m_nStackKnightPassageSoFar.Count * Constants.MovesMadeMultiplier;
            dblScore = dblScore - (timediff.TotalSeconds * Constants.TimeTakenMultiplier);

            // Results below 100 are replaced by a random value from 0 up to 1000, seeded from the
            // current millisecond.
            if (dblScore < 100)
            {
                Random random = new Random(DateTime.Now.Millisecond);
                dblScore = random.NextDouble() * 1000;
            }

            // The "000000" format rounds to a whole number and pads it to six digits: 523.7 gives
            // "000524".
            return "Score = " + dblScore.ToString("000000");
        }

        private void StartTimer()
        {
            // The Tick handler is attached on each start. StopTimer detaches it, which works
            // because delegates with the same target and method compare equal.
            m_tmr.Tick += new EventHandler(tmr_Tick);
            m_StartTime = DateTime.Now;
            m_tmr.Start();
        }

        private void StopTimer()
        {
            m_tmr.Stop();
            m_tmr.Tick -= new EventHandler(tmr_Tick);
        }

        /// <summary>
        /// The logic is cleared first, then the board is redrawn with no report and the timer is
        /// stopped, so the display matches the empty move history.
        /// </summary>
        private void Reset()
        {

            m_KnightMovesLogic.ClearAllMoves();
            UpdateReport(null, grfChessBoard, false);
            StopTimer();
            DisplayStartMessage();
            ResetTimerDisplay();
        }

        private void UpdateNumberOfMovesRemaining(Int64 nNumberOfMovesMade)
        {
            // Counts down from the board size: with 64 squares and 10 moves the text is "Moves
            // Remaining : 0054".
            txtCounter.Text = "Moves Remaining : " + (Constants.SIZEOFBOARD() - nNumberOfMovesMade).ToString("0000");
        }

        private void UpdateNumberOfMovesMade(Int64 nNumberOfMovesMade)
        {
            txtCounter.Text = "Moves Made : " + nNumberOfMovesMade.ToString("0000");
        }

        private String ElapsedTime()
        {
            // Measured from m_StartTime, so it is only meaningful after StartTimer has run.
            TimeSpan timediff = DateTime.Now.Subtract(m_StartTime);

            // Uses the Hours component (0 to 23), so whole days are not shown.
            string strTime = timediff.Hours.ToString("00") + ":" +
                             timediff.Minutes.ToString("00") + ":" +
                             timediff.Seconds.ToString("00");

            return strTime;
        }

        private void DisplayStartMessage()
        {
            txtCounter.Text = "Click On Any Cell To Start";
        }

        private void ResetTimerDisplay()
        {
            btnElapsedTime.Content = "00:00:00";
        }
        /// <summary>
        /// Walks the visual tree depth-first, building each node's type name indented four spaces
        /// per level.
        /// </summary>
        private void DumpVisualTree(DependencyObject parent, int indent)
        {
            string output = String.Format("{0}{1}", new string(' ', 4 * indent), parent.GetType().Name);
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int x = 0; x < childCount; x++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, x);
                DumpVisualTree(child, indent + 1);
            }
        }
        #endregion
    }
}
