/*
 * Plays KnightMoveLogic as the player taps, on a 5x5 board set in the constructor. xUnit builds a
 * new instance for each test, so every test starts with a fresh game and an empty report list.
 * Each report raised through m_eventOnNewDataAvailable is collected, and the checks read the
 * newest one to see which taps move, undo or are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Knight_Moves.Tests
{
    /// <summary>
    /// The player's game as UserMovePage plays it: taps go to NavigateCells, and the page hears
    /// each new board through m_eventOnNewDataAvailable.
    /// </summary>
    public class UserGameTests
    {
        /// <summary>
        /// A knight's tour of the 5x5 board from square 0.
        /// </summary>
        internal static readonly int[] FiveByFiveTour = { 0, 7, 4, 13, 24, 17, 20, 11, 18, 21, 10, 1, 8, 19, 22, 15, 6, 3, 14, 23, 16, 5, 12, 9, 2 };

        private readonly KnightMoveLogic m_KnightMovesLogic;
        private readonly List<ProgressReport> m_Reports = new List<ProgressReport>();

        public UserGameTests()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.FiveByFive;
            m_KnightMovesLogic = new KnightMoveLogic();
            // The report arrives as sender, not in the event args.
            m_KnightMovesLogic.m_eventOnNewDataAvailable += (sender, e) => m_Reports.Add(sender as ProgressReport);
        }

        private ProgressReport LastReport
        {
            // Throws if no report has been raised yet.
            get { return m_Reports[m_Reports.Count - 1]; }
        }

        private void Tap(params int[] cells)
        {
            foreach (int cell in cells)
                m_KnightMovesLogic.NavigateCells(cell);
        }

        private static int[] Passage(ProgressReport report)
        {
            // Reversed so the first square comes first.
            return report.m_nStackKnightPassageSoFar.Reverse().ToArray();
        }

        [Fact]
        public void FirstTapIsTakenAnywhereAndOffersThatSquaresKnightMoves()
        {
            Tap(12);

            Assert.Equal(new[] { 12 }, Passage(LastReport));
            // The centre square 12 has all eight knight moves on the board.
            Assert.Equal(new[] { 1, 3, 5, 9, 15, 19, 21, 23 }, LastReport.m_nStackChildren.OrderBy(cell => cell));

            Tap(1);

            Assert.Equal(new[] { 12, 1 }, Passage(LastReport));
            // From 1 the moves are 8, 10 and 12, but 12 is visited.
            Assert.Equal(new[] { 8, 10 }, LastReport.m_nStackChildren.OrderBy(cell => cell));
        }

        [Fact]
        public void TapOffTheKnightsMovesOrOnAVisitedSquareChangesNothing()
        {
            Tap(12, 1, 8);
            int nReports = m_Reports.Count;

            // With the knight on 8: 0 and 24 are not knight moves from it, and 12 and 1 are
            // visited; none of these taps raises a report.
            Tap(0, 12, 1, 24);

            Assert.Equal(nReports, m_Reports.Count);
            Assert.Equal(3, m_KnightMovesLogic.NumberOfMovesMade());
        }

        [Fact]
        public void TappingTheCurrentSquareOrUndoTakesTheMoveBack()
        {
            Tap(12, 1, 8);

            // Tapping the square the knight stands on takes that move back and offers the earlier
            // choices again.
            Tap(8);
            Assert.Equal(new[] { 12, 1 }, Passage(LastReport));
            Assert.Equal(new[] { 8, 10 }, LastReport.m_nStackChildren.OrderBy(cell => cell));

            m_KnightMovesLogic.UndoLastMove();
            Assert.Equal(new[] { 12 }, Passage(LastReport));

            m_KnightMovesLogic.UndoLastMove();
            // An empty passage offers no moves, so the next tap can go anywhere.
            Assert.Empty(LastReport.m_nStackKnightPassageSoFar);
            Assert.Empty(LastReport.m_nStackChildren);

            int nReports = m_Reports.Count;
            // Undo with nothing to take back raises no report.
            m_KnightMovesLogic.UndoLastMove();
            Assert.Equal(nReports, m_Reports.Count);
        }

        [Fact]
        public void ClearAllMovesStartsAGameOver()
        {
            Tap(12, 1);

            m_KnightMovesLogic.ClearAllMoves();
            Assert.Equal(0, m_KnightMovesLogic.NumberOfMovesMade());

            // After clearing, the first tap is again taken on any square.
            Tap(24);
            Assert.Equal(new[] { 24 }, Passage(LastReport));
        }

        [Fact]
        public void GameEndsWhenNoMoveIsLeft()
        {
            Tap(FiveByFiveTour);

            Assert.Equal(FiveByFiveTour, Passage(LastReport));
            Assert.Equal(Constants.SIZEOFBOARD(), LastReport.m_nStackKnightPassageSoFar.Count);
            Assert.Empty(LastReport.m_nStackChildren);

            m_KnightMovesLogic.ClearAllMoves();
            // From 0 both knight moves, 7 and 11, are visited, so this game ends after four
            // squares.
            Tap(7, 18, 11, 0);

            Assert.Equal(new[] { 7, 18, 11, 0 }, Passage(LastReport));
            Assert.Empty(LastReport.m_nStackChildren);
        }
    }
}
