/*
 * Runs ComputerMoves.KnightsPassage on a BackgroundWorker and checks what arrives in
 * RunWorkerCompleted. Search starts the worker with the first square as its argument and turns the
 * completed event into an awaited task. Each test first sets the shared board size, which fixes
 * how many squares a full tour has.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Knight_Moves.Tests
{
    /// <summary>
    /// The computer's game as ComputerMovePage runs it: a BackgroundWorker that searches from the
    /// tapped square, its result read in RunWorkerCompleted.
    /// </summary>
    public class ComputerGameTests
    {
        private static async Task<RunWorkerCompletedEventArgs> Search(int nCellIndex, bool bCancel = false)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            // The search gets the worker and the DoWork args, so its passage can reach e.Result
            // and a cancel can reach e.Cancelled.
            worker.DoWork += (sender, e) => new ComputerMoves().KnightsPassage((int)e.Argument, sender as BackgroundWorker, e);
            TaskCompletionSource<RunWorkerCompletedEventArgs> completed = new TaskCompletionSource<RunWorkerCompletedEventArgs>();
            worker.RunWorkerCompleted += (sender, e) => completed.SetResult(e);

            worker.RunWorkerAsync(nCellIndex);
            // CancelAsync only flags the worker; e.Cancelled turns true only if the search notices
            // the pending cancel.
            if (bCancel)
                worker.CancelAsync();

            // WaitAsync throws TimeoutException after a minute, so a search that never completes
            // fails the test instead of hanging it.
            return await completed.Task.WaitAsync(TimeSpan.FromMinutes(1));
        }

        [Theory]
        [InlineData(EnumBoardSize.FiveByFive, 5, 12)]
        [InlineData(EnumBoardSize.SixBySix, 6, 7)]
        [InlineData(EnumBoardSize.SevenBySeven, 7, 0)]
        [InlineData(EnumBoardSize.EightByEight, 8, 27)]
        public async Task TourFromTheTappedSquareVisitsEverySquareOnce(EnumBoardSize boardSize, int nOneSide, int nFirstCell)
        {
            KnightDataStorage.KnightStore.BoardSize = boardSize;

            RunWorkerCompletedEventArgs e = await Search(nFirstCell);

            // A stack enumerates top-first, so reversing puts the tapped square at index 0.
            int[] tour = (e.Result as ProgressReport).m_nStackKnightPassageSoFar.Reverse().ToArray();
            Assert.Equal(nFirstCell, tour[0]);
            Assert.Equal(Enumerable.Range(0, nOneSide * nOneSide), tour.OrderBy(cell => cell));
            for (int nStep = 1; nStep < tour.Length; nStep++)
            {
                int nRows = Math.Abs(tour[nStep] / nOneSide - tour[nStep - 1] / nOneSide);
                int nColumns = Math.Abs(tour[nStep] % nOneSide - tour[nStep - 1] % nOneSide);
                // A knight step changes row and column by 1 and 2 in some order, so the product is
                // 2; 12 to 1 on 5x5 gives 2 times 1. Wrapping an edge fails: 4 to 5 gives 1 times
                // 4.
                Assert.Equal(2, nRows * nColumns);
            }
        }

        [Fact]
        public async Task StartWithNoTourEndsWithoutASolution()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.FiveByFive;

            // On 5x5 a knight alternates colours and there are 13 even and 12 odd squares, so a
            // tour must start on an even one; square 1 is row 0, column 1, odd.
            RunWorkerCompletedEventArgs e = await Search(1);

            Assert.False(e.Cancelled);
            Assert.True((e.Result as ProgressReport).m_nStackKnightPassageSoFar.Count < Constants.SIZEOFBOARD());
        }

        [Fact]
        public async Task CancelDuringASearchEndsCancelled()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.FiveByFive;

            // Square 1 has no tour, so the search cannot end early with one before it sees the
            // cancel.
            RunWorkerCompletedEventArgs e = await Search(1, true);

            Assert.True(e.Cancelled);
        }
    }
}
