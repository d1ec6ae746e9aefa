/*
 * Checks the move rules in Constants and ProgressReport directly, without a worker or a page. Each
 * test sets the board size first, since squares are numbered row by row on that size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Knight_Moves.Tests
{
    /// <summary>
    /// The rules both games rest on: legal knight moves, Warnsdorff's order and the report's copy.
    /// </summary>
    public class RulesTests
    {
        private static Stack<int> Passage(params int[] cells)
        {
            // The constructor pushes cells in order, so the last one given is the knight's current
            // square.
            return new Stack<int>(cells);
        }

        private static int[] NextMoves(Stack<int> passage)
        {
            Queue<int> moves;
            Constants.FindOutTheNextLegalPositions(passage, out moves);
            // Sorted, because the queue's order is not what these checks test.
            return moves.OrderBy(cell => cell).ToArray();
        }

        [Fact]
        public void LegalPositionsStayOnTheBoardAndOffVisitedSquares()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.EightByEight;

            // On 8x8 corner 0 reaches 10 (row 1, column 2) and 17 (row 2, column 1); Passage(10,
            // 0) stands on 0 with 10 visited, leaving only 17.
            Assert.Equal(new[] { 10, 17 }, NextMoves(Passage(0)));
            Assert.Equal(new[] { 46, 53 }, NextMoves(Passage(63)));
            Assert.Equal(new[] { 10, 14, 19, 21 }, NextMoves(Passage(4)));
            Assert.Equal(new[] { 17 }, NextMoves(Passage(10, 0)));
            Assert.Empty(NextMoves(Passage()));
        }

        [Fact]
        public void WarnsdorffTriesFewestOnwardMovesFirstAndDropsDeadEnds()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.FiveByFive;
            Stack<int> passage = Passage(7, 18, 11);
            Queue<int> children;
            Constants.FindOutTheNextLegalPositions(passage, out children);

            // From 11 with 7 and 18 visited: 20 has one onward move, 22, 8 and 2 have three each,
            // and 0 has none, so it is dropped.
            Assert.Equal(new[] { 20, 22, 8, 2 }, Constants.OrderChildrenAccordingToWarnsdorffRule(passage, children));
            // Ordering must leave the passage as it found it.
            Assert.Equal(new[] { 7, 18, 11 }, passage.Reverse());

            passage = Passage(UserGameTests.FiveByFiveTour.Take(24).ToArray());
            Constants.FindOutTheNextLegalPositions(passage, out children);
            // Square 2 has no onward move but is the last free square, so it is kept.
            Assert.Equal(new[] { 2 }, Constants.OrderChildrenAccordingToWarnsdorffRule(passage, children));
        }

        [Fact]
        public void ReportCopyKeepsTheStackOrderAndStaysApartFromIt()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.FiveByFive;
            ProgressReport report = new ProgressReport();
            report.m_nCounter = 3;
            report.m_nStackKnightPassageSoFar = Passage(12, 1, 8);

            ProgressReport copy = report.ProvideCopyAndNextValidMoves();
            report.m_nStackKnightPassageSoFar.Push(17);

            // Pushing 17 onto the original after copying leaves the copy at three squares, still
            // top-first.
            Assert.Equal(new[] { 8, 1, 12 }, copy.m_nStackKnightPassageSoFar);
            Assert.Equal(new[] { 11, 17, 19 }, copy.m_nStackChildren.OrderBy(cell => cell));
            Assert.Equal(3, copy.m_nCounter);
        }
    }
}
