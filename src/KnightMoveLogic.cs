/*
 * Tracks a knight's tour in progress as a stack of visited cell indices held in a ProgressReport,
 * and checks each tapped cell against the queue of legal next cells. A tap on the current cell
 * takes that move back, a tap on a cell in the legal queue pushes it, and a tap on any other cell
 * is ignored; on an empty tour any cell is accepted as the start. After every change the legal
 * queue is recomputed from the stack and subscribers of m_eventOnNewDataAvailable receive a report
 * as the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Knight_Moves
{
    public class KnightMoveLogic
    {
        public event EventHandler m_eventOnNewDataAvailable;

        private ProgressReport ProgressReport = new ProgressReport();
        /// <summary>
        /// Legal next cells for the top of the stack, refilled after every change; the constructor
        /// argument is only an initial capacity.
        /// </summary>
        private Queue<int> m_nValidMoves = new Queue<int>(Constants.SIZEOFBOARD());

        public KnightMoveLogic()
        {
        }

        public void ClearAllMoves()
        {
            // Raises no notification and empties the legal queue, so until the next tap only the
            // empty-tour branch of NavigateCells can accept a cell.
            ProgressReport.m_nStackKnightPassageSoFar.Clear();
            m_nValidMoves.Clear();
        }

        public void UndoLastMove()
        {
            if (ProgressReport.m_nStackKnightPassageSoFar.Count > 0)
            {
                ProgressReport.m_nStackKnightPassageSoFar.Pop();
                NavigateCells();
            }
        }

        public int NumberOfMovesMade()
        {
            int count = 0;
            if (ProgressReport.m_nStackKnightPassageSoFar != null)
            {
                count = ProgressReport.m_nStackKnightPassageSoFar.Count;
            }
            return count;
        }

        public void NavigateCells(int nCellIndex)
        {
            int currentPosition = -1;
            if (ProgressReport.m_nStackKnightPassageSoFar.Count > 0)
            {
                currentPosition = ProgressReport.m_nStackKnightPassageSoFar.Peek();
                if (currentPosition == nCellIndex)
                {
                    // Tapping the knight's current cell pops it, undoing the latest move.
                    NavigateCells(nCellIndex, false);
                }
                else if (ProgressReport.m_nStackKnightPassageSoFar.Contains(nCellIndex))
                {
                    // A tap on an earlier cell of the tour is ignored with no notification.
                    return;
                }
                else if (!m_nValidMoves.Contains(nCellIndex))
                {
                    // Cells outside the legal queue are ignored in the same way.
                    return;
                }
                else
                {
                    NavigateCells(nCellIndex, true);
                }
            }
            else
            {
                // With no moves yet, any cell can start the tour.
                NavigateCells(nCellIndex, true);
            }
        }

        /// <summary>
        /// bEnqueue true pushes the cell and false pops the top; both paths end in a notification.
        /// </summary>
        private void NavigateCells(int nCellIndex, bool bEnqueue)
        {
            if (bEnqueue)
            {
                ProgressReport.m_nStackKnightPassageSoFar.Push(nCellIndex);
            }
            else
            {
                ProgressReport.m_nStackKnightPassageSoFar.Pop();
            }
            NavigateCells();
        }

        private void NavigateCells()
        {
            NotifyKnightDataUpdated();
        }

        private void NotifyKnightDataUpdated()
        {
            // Recomputed before the event is raised so the next NavigateCells call checks taps
            // against the position just reached.
            Constants.FindOutTheNextLegalPositions(ProgressReport.m_nStackKnightPassageSoFar, out m_nValidMoves);

            if (m_eventOnNewDataAvailable != null)
            {
                ProgressReport report = ProgressReport.ProvideCopyAndNextValidMoves();
                // The report travels as the sender with null event args.
                m_eventOnNewDataAvailable(report, null);
            }
        }
    }
}
