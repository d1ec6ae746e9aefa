/*
 * Holds settings keys, message text and the board rules the solver relies on: board dimensions
 * read from the stored BoardSize setting, the eight knight offsets, generation of legal moves from
 * the top of a visited-cell stack, and Warnsdorff ordering built on that generation. Cells are
 * numbered row by row, index = row * side + column. Pair, Quad and KnightMove are small data
 * holders, KnightMove being the search tree node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Knight_Moves
{
    public class Constants
    {
        // Key Was Used To Look Up In The Collection Object.
        public static string KNIGHTGAMEKEY = "Sample.KnightGame.Key";

        // Used For Application Settings, Used During Save And Load Settings.
        public static string BACKGROUNDCOLOR = "BackgroundColor";
        public static string SAVEGAME = "SaveGame";
        public static string BOARDSIZE = "BoardSize";
        public static string PLAYERMODE = "PlayerMode";
        public static string SELECTEDTEMPLATE = "SelectedTemplate";
        public static string ELAPSEDTIME = "ElapsedTime";
        public static string KNIGHTMOVES = "KnightMoves";
        public static string INNERELAPSEDTIME = "InnerElapsedTime";

        // Success Text
        public static string SUCCESS_GAMECOMPLETED = "Game Completed.";
        public static string FAILURE_GAMEOVER = "Game Over !!!";
        public static string SUCCESS_SOLUTIONFOUND = "Solutions Found";
        public static string FAILURE_SOLUTIONFOUND = "No Solution Exists";
        public static string THREAD_BUSY_MESSAGE = "Threas Busy! Try After Some Time";
        public static string OPERATION_CANCELLED = "Operation Cancelled"; 

        public static string BASIC_CHESS_CELL = "ButtonStyle_ChessCell";

        public static double MovesMadeMultiplier = 10000D;
        public static double TimeTakenMultiplier = 100;

        /// <summary>
        /// Eight (row, column) knight offsets; their order sets the order in which legal cells are
        /// listed.
        /// </summary>
        static Pair[] m_nPossibleMoves = new Pair[]{
                                            new Pair(-1, -2), new Pair(-2, -1),
                                            new Pair(1, -2), new Pair(2, -1),
                                            new Pair(1, 2), new Pair(2, 1),
                                            new Pair(-1, 2), new Pair(-2, 1),};

        /// <summary>
        /// The setting is read on every call, and any value not matched keeps the default 8; this
        /// must agree with SIZEOFBOARD for the index arithmetic to hold.
        /// </summary>
        public static int SIZEOFONESIDE()
        {
            int nSide = 8;

            switch (KnightDataStorage.KnightStore.BoardSize)
            {
                case EnumBoardSize.EightByEight:
                    nSide = 8;
                    break;

                case EnumBoardSize.FiveByFive:
                    nSide = 5;
                    break;

                case EnumBoardSize.SixBySix:
                    nSide = 6;
                    break;

                case EnumBoardSize.SevenBySeven:
                    nSide = 7;
                    break;
            }

            return (nSide);
        }

        /// <summary>
        /// Kept equal to the side squared: 5 gives 25, 8 gives 64, with 64 as the default for an
        /// unmatched value.
        /// </summary>
        public static int SIZEOFBOARD()
        {
            int nCells = 64;

            switch (KnightDataStorage.KnightStore.BoardSize)
            {
                case EnumBoardSize.EightByEight:
                    nCells = 64;
                    break;

                case EnumBoardSize.FiveByFive:
                    nCells = 25;
                    break;

                case EnumBoardSize.SixBySix:
                    nCells = 36;
                    break;

                case EnumBoardSize.SevenBySeven:
                    nCells = 49;
                    break;
            }

            return (nCells);
        }

        /// <summary>
        /// Lists the unvisited cells a knight reaches from the stack's top. An empty path or a full
        /// one (Count equal to board size) yields an empty queue. Example on 8x8 from cell 0 (row
        /// 0, column 0): only offsets (1, 2) and (2, 1) stay on the board, giving 10 and 17.
        /// </summary>
        public static void FindOutTheNextLegalPositions(Stack<int> nStackTempLogicalmoves,
                                        out Queue<int> nQueueMaxValidMoves)
        {
            nQueueMaxValidMoves = new Queue<int>();
            int nCellSize = SIZEOFBOARD();
            if (nStackTempLogicalmoves.Count > 0 && nStackTempLogicalmoves.Count < nCellSize)
            {
                int nLastValidCell = nStackTempLogicalmoves.Peek();
                int nOneSide = SIZEOFONESIDE();
                // Row and column of the current cell: 19 on 8x8 is row 2, column 3.
                int i = nLastValidCell / nOneSide;
                int j = nLastValidCell % nOneSide;
                for (int nPass = 0; nPass < m_nPossibleMoves.Length; nPass++)
                {
                    Pair moves = m_nPossibleMoves[nPass];

                    if ((i + moves.x) >= 0 && (i + moves.x) <= (nOneSide - 1) &&
                        (j + moves.y) >= 0 && (j + moves.y) <= (nOneSide - 1))
                    {
                        int nCurrentValue = nOneSide * (i + moves.x) + (j + moves.y);

                        // Contains scans the whole stack, so order does not matter for this
                        // visited test.
                        if (nStackTempLogicalmoves.Contains(nCurrentValue) == false)
                        {
                            nQueueMaxValidMoves.Enqueue(nCurrentValue);
                        }
                    }
                }
            }
        }

        public static int[] OrderChildrenAccordingToWarnsdorffRule(Stack<int> nStackTempLogicalmoves,
                                                Queue<int> nStackChildren)
        {
            // Example of the result: children with onward counts A=3, B=0, C=1 give [C, A].
            int[] nOrderedQueue = null;

            // A lone child is returned even with no onward moves, which lets the last free cell
            // finish a tour; with no children the code below yields an empty array.
            if (nStackChildren.Count == 1)
            {
                nOrderedQueue = nStackChildren.ToArray();
                return (nOrderedQueue);
            }

            // Copying twice keeps the original order so Peek still sees the current cell, and the
            // trial pushes below never touch the caller's stack.
            Stack<int> nCurrentStackTempLogicalmoves = new Stack<int>(nStackTempLogicalmoves.ToArray());
            Stack<int> nTestPassage = new Stack<int>(nCurrentStackTempLogicalmoves.ToArray());

            Dictionary<int, int> nHashDepthOfChildren = new Dictionary<int, int>(nStackChildren.Count);
            int[] cellChildrenEntry = nStackChildren.ToArray();

            nHashDepthOfChildren.Clear();
            for (int nRunIndex = 0; nRunIndex < cellChildrenEntry.Length; nRunIndex++)
            {
                // Each child is pushed so its onward moves are counted from it, then popped so the
                // path is restored for the next child.
                nTestPassage.Push(cellChildrenEntry[nRunIndex]);

                Queue<int> nQueueMaxValidMoves;
                FindOutTheNextLegalPositions(nTestPassage, out nQueueMaxValidMoves);

                int nHeuristicVal = 0;
                
                if (nQueueMaxValidMoves != null)
                    nHeuristicVal = nQueueMaxValidMoves.Count;

                // Each offset leads to a different cell, so children are distinct and Add never
                // meets a duplicate key.
                nHashDepthOfChildren.Add(cellChildrenEntry[nRunIndex], nHeuristicVal);

                nTestPassage.Pop();
            }

            // Children with a count of zero are dropped here as dead ends; the rest are sorted
            // ascending.
            var nFinalValue = (from entry in nHashDepthOfChildren where entry.Value != 0 orderby entry.Value select entry.Key);
            nOrderedQueue = nFinalValue.ToArray();
            
            return (nOrderedQueue);
        }
    }

    /// <summary>
    /// x is the row offset and y the column offset, as legal-move generation adds them to the row
    /// and column of the current cell.
    /// </summary>
    class Pair
    {
        public int x;
        public int y;
        public Pair(int i, int j)
        {
            x = i; y = j;
        }
    }

    class Quad
    {
        public int a;
        public int b;
        public int c;
        public int d;

        public Quad(int i, int j, int k, int l)
        {
            a = i; b = j; c = k; d = l;
        }

        /// <summary>
        /// True when any of a, b, c or d equals x.
        /// </summary>
        public bool Contains(int x)
        {
            bool bResult = false;

            if (a == x || b == x || c == x || d == x)
            {
                bResult = true;
            }

            return (bResult);
        }
    }

    /// <summary>
    /// Search tree node: the parent link drives backtracking, the children array is built once in
    /// Warnsdorff order, the tried flag is set when the node is abandoned, and the cell index stays
    /// -1 until assigned.
    /// </summary>
    class KnightMove
    {
        public KnightMove m_hParent = null;
        public KnightMove[] m_hChildrenArray = null;
        public bool m_bAllChildrenTried = false;
        public int m_nCellIndex = -1;

        public KnightMove()
        {
        }
    }
}
