/*
 * Runs a depth-first knight's tour search inside a BackgroundWorker. KnightsPassage grows a tree
 * of KnightMove nodes from the tapped cell. A stack of visited cells in m_nProgressReport mirrors
 * the path from the root to the active node. At each step Constants lists the unvisited knight
 * moves from the stack's top and orders them by onward move count, and the first untried child is
 * entered. At a dead end, cells are popped and nodes marked tried until an ancestor still has an
 * untried child. Snapshots of the report reach the UI through ReportProgress during the run and
 * through e.Result at the end.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Linq;
using System.IO.IsolatedStorage;

namespace Knight_Moves
{
    public class ComputerMoves
    {
        /// <summary>
        /// Compared below with TimeSpan.Seconds, the whole-seconds part, using greater-than, so a
        /// report goes out only once two full seconds have passed: 1.9 s gives 1 and is skipped,
        /// 2.0 s gives 2 and reports.
        /// </summary>
        private const int PROGRESSREPORTTIMER = 1; // One Second

        /// <summary>
        /// Report That Is Given Below To The User Ie Ginen #Progress Details.
        /// </summary>
        private ProgressReport m_nProgressReport = null;

        public ComputerMoves()
        {
        }

        /// <summary>
        /// Once Clicked On Any Cell Is Clicked Algorithm Is Called.
        /// </summary>
        /// <param name="nFirstCell"></param>
        internal void KnightsPassage(int nFirstCell, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // A fresh report for each search, so the counter and the visited stack start empty
            // every time.
            m_nProgressReport = new ProgressReport();
            m_nProgressReport.m_nCounter = 0;
                        
            DateTime LastProgressReportTime = DateTime.Now;

            // The root holds the tapped cell and has no parent; once it is marked tried, every
            // branch has been exhausted and the loop stops without a tour.
            KnightMove RootKnightMove = new KnightMove();
            RootKnightMove.m_hParent = null;
            RootKnightMove.m_bAllChildrenTried = false;
            RootKnightMove.m_nCellIndex = nFirstCell;

            KnightMove activeNode = RootKnightMove;
            // The stack holds the cells from the root down to activeNode, with the active cell on
            // top, so its Count is the length of the path so far.
            m_nProgressReport.m_nStackKnightPassageSoFar.Push(RootKnightMove.m_nCellIndex);

            int nCount = m_nProgressReport.m_nStackKnightPassageSoFar.Count;
            int nPassageSize = Constants.SIZEOFBOARD();

            // Stops when the path covers every cell (64 on 8x8), when the root is exhausted, or on
            // cancellation.
            while (nCount < nPassageSize && RootKnightMove.m_bAllChildrenTried == false)
            {
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }

                // Counts every iteration, forward steps and backtracks alike, shown to the user as
                // moves evaluated.
                m_nProgressReport.m_nCounter++;

                int[] arrMoves = null;
                Queue<int> nStackChildren = null;
                Constants.FindOutTheNextLegalPositions(m_nProgressReport.m_nStackKnightPassageSoFar, out nStackChildren);
                // Children come back fewest onward moves first, and ones with no onward move are
                // dropped unless they are the only child, so an empty array means a dead end here.
                arrMoves = Constants.OrderChildrenAccordingToWarnsdorffRule(m_nProgressReport.m_nStackKnightPassageSoFar, nStackChildren);

                if (arrMoves == null || arrMoves.Length == 0)
                {
                    // Dead end: the active node is cleared and its cell popped, ancestors without
                    // untried children are popped too, and the returned sibling's cell is pushed
                    // as the new top.
                    KnightMove newNode = FindNextParentActiveNode(activeNode, ref m_nProgressReport.m_nStackKnightPassageSoFar);
                    if (newNode != null)
                    {
                        activeNode = newNode;
                        m_nProgressReport.m_nStackKnightPassageSoFar.Push(newNode.m_nCellIndex);
                    }
                    else
                        RootKnightMove.m_bAllChildrenTried = true;
                }
                else if (activeNode.m_bAllChildrenTried == false)
                {
                    // Children are built only on the first visit; later iterations reuse the
                    // array, so children already marked tried are skipped rather than regenerated.
                    if (activeNode.m_hChildrenArray == null)
                    {
                        // Once A Child Is Tried, Its Excluded From The Children, Making Sure It Doesnt Repeats.
                        activeNode.m_hChildrenArray = new KnightMove[arrMoves.Length];
                        for (int nIndex = 0; nIndex < arrMoves.Length; nIndex++)
                        {
                            activeNode.m_hChildrenArray[nIndex] = new KnightMove();
                            activeNode.m_hChildrenArray[nIndex].m_hParent = activeNode;
                            activeNode.m_hChildrenArray[nIndex].m_bAllChildrenTried = false;
                            activeNode.m_hChildrenArray[nIndex].m_nCellIndex = arrMoves[nIndex];
                        }
                    }

                    KnightMove newNode = FindNextActiveNodeFromChildren(activeNode);
                    if (newNode != null)
                    {
                        activeNode = newNode;
                        m_nProgressReport.m_nStackKnightPassageSoFar.Push(newNode.m_nCellIndex);
                    }
                }

                nCount = m_nProgressReport.m_nStackKnightPassageSoFar.Count;

                // If All Is Well, Update The UI With Progress Report.
                UpdateProgressReport(worker, ref LastProgressReportTime);
            }

            // Forcefully Update The Last Operation.
            UpdateProgressReport(worker, ref LastProgressReportTime, true);
            // Update The Final Result To The User
            UpdateFinalProgressReport(e);
        }

        /// <summary>
        /// Once The Solution Is Found Or Timeout Occurs, Update The Status Of The Process.
        /// </summary>
        /// <param name="e"></param>
        private void UpdateFinalProgressReport(DoWorkEventArgs e)
        {
            // The result is a snapshot of the final path and its next legal moves; a path whose
            // Count equals the board size is a full tour.
            e.Result = m_nProgressReport.ProvideCopyAndNextValidMoves();
        }

        private void UpdateProgressReport(BackgroundWorker worker, ref DateTime LastProgressReportTime, bool bForceSend = false)
        {
            DateTime Now = DateTime.Now;
            TimeSpan ts = Now.Subtract(LastProgressReportTime);

            // The percentage is path length over board size in integer arithmetic: 20 cells on 64
            // gives 2000 / 64 = 31. The state sent is a copy, so the UI never reads the stack the
            // worker keeps changing.
            if ((bForceSend == true) || ts.Seconds > ComputerMoves.PROGRESSREPORTTIMER)
            {
                // Send The Counter So Far
                worker.ReportProgress((m_nProgressReport.m_nStackKnightPassageSoFar.Count * 100 / Constants.SIZEOFBOARD()), m_nProgressReport.ProvideCopyAndNextValidMoves());

                LastProgressReportTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Finds The First Child That Has Not Been Tried Yet.
        /// </summary>
        /// <param name="activeNode"></param>
        /// <returns></returns>
        private KnightMove FindNextActiveNodeFromChildren(KnightMove activeNode)
        {
            // Returns the first child in Warnsdorff order not yet marked tried, or null. Callers
            // pass only nodes whose children array was built, because a node becomes a parent only
            // after its children exist.
            KnightMove newNode = null;
            for (int nIndex = 0; nIndex < activeNode.m_hChildrenArray.Length; nIndex++)
            {
                KnightMove inNode = activeNode.m_hChildrenArray[nIndex];
                if (inNode.m_bAllChildrenTried == false)
                {
                    newNode = inNode;
                    break;
                }
            }

            return (newNode);
        }

        /// <summary>
        /// Find Next Parent When Children Are Not Present.
        /// </summary>
        /// <param name="activeNode"></param>
        /// <returns></returns>
        private KnightMove FindNextParentActiveNode(KnightMove activeNode, ref Stack<int> nStackKnightPassageSoFar)
        {
            // The dead-end node goes first; its cell is the stack's top, so the Pop inside
            // ClearEntry removes exactly it.
            ClearEntry(activeNode, ref nStackKnightPassageSoFar);

            KnightMove node = activeNode.m_hParent;
            KnightMove newNode = null;
            
            // Example: path R, A, B with B a dead end; B is cleared, A still has untried child C,
            // so C is returned and the caller's push gives R, A, C. If the root itself is cleared,
            // the stack ends empty and null comes back.
            while (node != null)
            {
                newNode = FindNextActiveNodeFromChildren(node);
                if (newNode != null)
                    break;

                ClearEntry(node, ref nStackKnightPassageSoFar);

                node = node.m_hParent;
            }

            return (newNode);
        }

        /// <summary>
        /// Reset Entry To Original Position
        /// </summary>
        /// <param name="activeNode"></param>
        private void ClearEntry(KnightMove activeNode, ref Stack<int> nStackKnightPassageSoFar)
        {
            // Dropping the children releases the subtree, and marking the node tried stops its
            // parent from picking it again. The Pop assumes this node's cell is on top, which
            // holds because nodes are cleared from the active node upward.
            if (activeNode.m_hChildrenArray != null)
            {
                for (int nIndex = 0; nIndex < activeNode.m_hChildrenArray.Length; nIndex++)
                {
                    activeNode.m_hChildrenArray[nIndex] = null;
                }
            }

            activeNode.m_hChildrenArray = null;
            activeNode.m_bAllChildrenTried = true;
            nStackKnightPassageSoFar.Pop();
        }
    }

    /// <summary>
    /// Reports The Status Of The Operation To The Caller.
    /// </summary>
    class ProgressReport
    {
        public long m_nCounter;
        /// <summary>
        /// The visited path with the knight's current cell on top; the worker keeps this instance
        /// and hands out only copies.
        /// </summary>
        public Stack<int> m_nStackKnightPassageSoFar = new Stack<int>();
        /// <summary>
        /// Legal next cells from the path's top, filled only in snapshots.
        /// </summary>
        public Queue<int> m_nStackChildren;

        public ProgressReport()
        {
        }

        public ProgressReport ProvideCopyAndNextValidMoves()
        {
            ProgressReport report = new ProgressReport();

            report.m_nCounter = this.m_nCounter;
            report.m_nStackKnightPassageSoFar = null;
            report.m_nStackChildren = new Queue<int>();
            Constants.FindOutTheNextLegalPositions(this.m_nStackKnightPassageSoFar, out report.m_nStackChildren);
            // new Stack(ToArray()) reverses order, so copying twice restores it: pushes 3, 10, 17
            // give array 17, 10, 3, a stack with 3 on top, array 3, 10, 17, and finally a stack
            // with 17 on top again.
            Stack<int> nTemp = new Stack<int>(this.m_nStackKnightPassageSoFar.ToArray());
            report.m_nStackKnightPassageSoFar = new Stack<int>(nTemp.ToArray());

            return (report);
        }
    }
}
