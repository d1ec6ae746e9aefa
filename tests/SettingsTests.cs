using System;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

// The board size is static state shared by every test, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Knight_Moves.Tests
{
    /// <summary>
    /// The Settings page's board size and its store: KnightDataStorage over the phone's settings,
    /// loaded at launch by App.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Starts the app's settings as a new launch does: the assembly is loaded afresh, so no
        /// static state carries over, and LoadKnightData runs as App's Launching handler calls it.
        /// </summary>
        private static string NextLaunch(out bool bLoaded)
        {
            AssemblyLoadContext launch = new AssemblyLoadContext("next launch", true);
            try
            {
                Assembly app = launch.LoadFromAssemblyPath(typeof(KnightDataStorage).Assembly.Location);
                Type storage = app.GetType(typeof(KnightDataStorage).FullName);
                bool bRaised = false;
                storage.GetEvent("KnightStorageLoaded").AddEventHandler(null, new EventHandler((sender, e) => bRaised = true));

                storage.GetMethod("LoadKnightData").Invoke(null, null);

                bLoaded = bRaised;
                object store = storage.GetProperty("KnightStore").GetValue(null);
                return store.GetType().GetProperty("BoardSize").GetValue(store).ToString();
            }
            finally
            {
                launch.Unload();
            }
        }

        [Theory]
        [InlineData(EnumBoardSize.FiveByFive, 5)]
        [InlineData(EnumBoardSize.SixBySix, 6)]
        [InlineData(EnumBoardSize.SevenBySeven, 7)]
        [InlineData(EnumBoardSize.EightByEight, 8)]
        public void ChosenBoardSizeSizesTheBoard(EnumBoardSize boardSize, int nOneSide)
        {
            KnightDataStorage.KnightStore.BoardSize = boardSize;

            Assert.Equal(nOneSide, Constants.SIZEOFONESIDE());
            Assert.Equal(nOneSide * nOneSide, Constants.SIZEOFBOARD());
        }

        [Fact]
        public void SavedBoardSizeIsWhatTheNextLaunchLoads()
        {
            KnightDataStorage.DeleteKnightData();
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.SixBySix;
            KnightDataStorage.SaveKnightData();

            bool bLoaded;
            Assert.Equal(nameof(EnumBoardSize.SixBySix), NextLaunch(out bLoaded));
            Assert.True(bLoaded);
        }

        [Fact]
        public void ResetGivesTheEightByEightDefaultAgain()
        {
            KnightDataStorage.KnightStore.BoardSize = EnumBoardSize.SevenBySeven;
            KnightDataStorage.SaveKnightData();

            KnightDataStorage.DeleteKnightData();

            Assert.Equal(EnumBoardSize.EightByEight, KnightDataStorage.KnightStore.BoardSize);
            Assert.Equal(64, Constants.SIZEOFBOARD());
            bool bLoaded;
            Assert.Equal(nameof(EnumBoardSize.EightByEight), NextLaunch(out bLoaded));
            Assert.False(bLoaded);
        }
    }
}
