using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace NotChessGame.Tests
{
    /// <summary>
    /// Board's state is static, so every test lives in this one class and sets the board up itself.
    /// </summary>
    public class BoardTests
    {
        // Builds a width x height board of WPF-free squares with pieces given as (x, y, code), the
        // codes 1-4 that createPlayers decodes, and makes it Board.SquaresTable.
        static Square[,] MakeBoard(int width, int height, params (int x, int y, int code)[] pieces)
        {
            Board.BoardWidth = width;
            Board.BoardHeight = height;
            Square[,] board = new Square[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    board[x, y] = (Square)RuntimeHelpers.GetUninitializedObject(typeof(Square));
                    board[x, y].TablePosition = new IntPoint(x, y);
                }
            foreach (var (x, y, code) in pieces)
            {
                Piece piece = new Piece((PlayerColor)(code / 3 + 1), (PieceType)(code <= 2 ? code : code - 2));
                piece.TablePosition = board[x, y].TablePosition;
                board[x, y].Piece = piece;
            }
            Board.SquaresTable = board;
            return board;
        }

        static List<Piece> PiecesOf(Square[,] board, PlayerColor color)
        {
            return board.Cast<Square>().Where(s => s.Piece != null && s.Piece.WhichPlayer == color).Select(s => s.Piece).ToList();
        }

        static string[] Targets(Square[,] board, int x, int y)
        {
            return Board.chooseCorrectSquares(board[x, y].Piece, board).Select(s => s.TablePosition.formattedString()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SoldierStepsOrthogonallyAndKnightJumps_StoppedByEdgeAndOwnPieces_CapturingEnemies()
        {
            // White soldier at (0,2): the edge on one side, its own piece at (0,1), an enemy at (0,3).
            Square[,] board = MakeBoard(6, 6, (0, 2, 1), (0, 1, 2), (0, 3, 3));
            Assert.Equal(new[] { "3B", "4A" }, Targets(board, 0, 2));

            // Black knight at (1,1): four of its jumps leave the board, one lands on its own piece.
            board = MakeBoard(6, 6, (1, 1, 4), (3, 2, 3), (2, 3, 1));
            Assert.Equal(new[] { "1D", "4A", "4C" }, Targets(board, 1, 1));
        }

        [Fact]
        public void MovesAreRecordedInHistoryWithCaptures()
        {
            Board.BoardWidth = 6;
            Board.BoardHeight = 6;
            Board.Instance.initializeFields();
            Square[,] board = MakeBoard(6, 6, (0, 0, 1), (2, 5, 3));
            Piece white = board[0, 0].Piece, black = board[2, 5].Piece;

            Board.cleanAfterMove(white, board[0, 1], board[0, 0]);
            Assert.Null(board[0, 0].Piece);
            Assert.Same(white, board[0, 1].Piece);
            Assert.False(Board.Instance.capturedPiece());

            Board.saveMove(black, white, board[2, 5], board[0, 1]);
            Assert.Equal(new[] { "Białe: 1A 2A", "Czarne: bije 6C 2A" }, Board.Instance.getMoves());
            Assert.True(Board.Instance.capturedPiece());

            // The dump prints a row per y, also on a board wider than it is high.
            board = MakeBoard(3, 2, (2, 0, 4));
            Assert.Equal("0 0 4 " + Environment.NewLine + "0 0 0 " + Environment.NewLine, Board.showState(board));
        }

        [Fact]
        public void EndGame_DrawWinAndSuddenDeath()
        {
            string message = "";
            Board.howManyMovesAfterKill = 0;
            MakeBoard(6, 6, (0, 0, 1), (5, 5, 4));
            Assert.True(Board.Instance.endGame(ref message));
            Assert.Equal("Remis!", message);

            MakeBoard(6, 6, (0, 0, 3), (5, 5, 4));
            Assert.True(Board.Instance.endGame(ref message));
            Assert.Equal("Czarne wygrały!", message);

            MakeBoard(6, 6, (0, 0, 1), (2, 0, 1), (4, 0, 2), (0, 5, 3), (5, 5, 4));
            Board.howManyMovesAfterKill = Board.suddenDeath - 1;
            Assert.False(Board.Instance.endGame(ref message));
            Board.howManyMovesAfterKill = Board.suddenDeath;
            Assert.True(Board.Instance.endGame(ref message));
            Assert.Equal("Mało bić. Białe wygrały!", message);
        }

        [Fact]
        public void Evaluation_TerminalStatesMaterialCapturesAndThreats()
        {
            Square[,] board = MakeBoard(6, 6, (0, 0, 1), (5, 5, 3));
            List<Piece> white = PiecesOf(board, PlayerColor.White), black = PiecesOf(board, PlayerColor.Black), none = new List<Piece>();
            Assert.Equal(BoardState.Draw, Board.Instance.isTerminal(PlayerColor.White, white, black));
            Assert.Equal(BoardState.IWin, Board.Instance.isTerminal(PlayerColor.Black, none, black));
            Assert.Equal(BoardState.OppWins, Board.Instance.isTerminal(PlayerColor.White, black, none));
            black.Add(new Piece(PlayerColor.Black, PieceType.Soldier));
            Assert.Equal(BoardState.NonDecisive, Board.Instance.isTerminal(PlayerColor.White, white, black));

            // Material: 3 against 2 with no contact is worth 8; firstKill is added as it is.
            board = MakeBoard(6, 6, (0, 0, 1), (2, 0, 1), (4, 0, 1), (0, 5, 3), (3, 5, 3));
            Assert.Equal(8, Board.Instance.judgeBoard(board, PiecesOf(board, PlayerColor.White), PiecesOf(board, PlayerColor.Black), -1));
            Assert.Equal(11, Board.Instance.judgeBoard(board, PiecesOf(board, PlayerColor.White), PiecesOf(board, PlayerColor.Black), 3));

            // Against a lone piece the material counts 108 a piece.
            board = MakeBoard(6, 6, (0, 0, 1), (2, 0, 1), (5, 5, 3));
            Assert.Equal(108, Board.Instance.judgeBoard(board, PiecesOf(board, PlayerColor.White), PiecesOf(board, PlayerColor.Black), -1));

            // A white knight that can take a soldier gains 1; a white soldier that a knight can take loses 9.
            board = MakeBoard(6, 6, (0, 0, 2), (1, 2, 3), (5, 5, 3));
            Assert.Equal(-7, Board.Instance.judgeBoard(board, PiecesOf(board, PlayerColor.White), PiecesOf(board, PlayerColor.Black), -1));
            board = MakeBoard(6, 6, (0, 0, 1), (1, 2, 4), (5, 5, 3));
            Assert.Equal(-17, Board.Instance.judgeBoard(board, PiecesOf(board, PlayerColor.White), PiecesOf(board, PlayerColor.Black), -1));
        }

        // Runs the computer's search as its BackgroundWorker does, on the state that getState would
        // copy from the board (getState itself builds WPF squares).
        static (int value, ComputerPlayer player) Search(AlphaBetaType variant, Square[,] board, PlayerColor color)
        {
            Board.WhichAlphaBeta = variant;
            Board.Instance.fillZobristTable();
            Board.Instance.createInitialKey();
            ComputerPlayer player = new ComputerPlayer(color);
            byte[,] byteState = new byte[Board.BoardWidth, Board.BoardHeight];
            foreach (Square square in board)
                if (square.Piece != null)
                    byteState[square.TablePosition.X, square.TablePosition.Y] = square.Piece.getPieceNumber();
            var fields = new Dictionary<string, object>
            {
                ["boardState"] = board, ["byteState"] = byteState, ["key"] = Board.key, ["TT"] = new Dictionary<ulong, TTState>(),
                ["myPieces"] = PiecesOf(board, color), ["opponentPieces"] = PiecesOf(board, color == PlayerColor.White ? PlayerColor.Black : PlayerColor.White)
            };
            foreach (var field in fields)
                typeof(ComputerPlayer).GetField(field.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, field.Value);
            DoWorkEventArgs e = new DoWorkEventArgs(null);
            typeof(ComputerPlayer).GetMethod("bgw_DoWork", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(player, new object[] { null, e });
            return ((int)e.Result, player);
        }

        static T Get<T>(ComputerPlayer player, string name)
        {
            return (T)typeof(ComputerPlayer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
        }

        static object Call(ComputerPlayer player, string name, params object[] arguments)
        {
            return typeof(ComputerPlayer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(player, arguments);
        }

        [Fact]
        public void ComputerSearch_WithAndWithoutTranspositionTableAgree()
        {
            Board.Depth = 4;
            Square[,] board = MakeBoard(6, 6, (2, 3, 4), (2, 1, 1), (4, 1, 4), (1, 0, 2), (5, 2, 3), (2, 4, 1));
            // The move order is random, so the search runs a few times.
            for (int run = 0; run < 3; run++)
            {
                var plain = Search(AlphaBetaType.AlphaBeta, board, PlayerColor.Black);
                var cached = Search(AlphaBetaType.AlphaBetaTT, board, PlayerColor.Black);
                Assert.NotNull(Get<IntPoint>(plain.player, "from"));
                Assert.NotNull(Get<IntPoint>(cached.player, "from"));
                // A cached position keeps the capture bonus of the line that stored it, so the two
                // may differ by that bonus.
                Assert.InRange(cached.value, plain.value - 2, plain.value + 2);
            }

            // The key left for the next search is that of the board after the chosen move, with
            // the side to move flipped.
            ComputerPlayer player = Search(AlphaBetaType.AlphaBetaTT, board, PlayerColor.Black).player;
            IntPoint from = Get<IntPoint>(player, "from"), to = Get<IntPoint>(player, "to");
            Piece mover = board[from.X, from.Y].Piece;
            mover.PieceType = mover.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
            board[to.X, to.Y].Piece = mover;
            board[from.X, from.Y].Piece = null;
            Board.Instance.createInitialKey();
            Assert.Equal(Board.key ^ Board.playerKey, Get<ulong>(player, "firstKey"));

            // A cache entry keeps its own copy of the board and serves no deeper search than its own.
            ulong key = Get<ulong>(player, "key");
            Type saveToTT = typeof(ComputerPlayer).GetNestedType("saveToTT", BindingFlags.NonPublic);
            Call(player, "recordHash", 2, 5, 5, Enum.Parse(saveToTT, "both"));
            Assert.NotNull(Call(player, "probeHash", key, 2));
            Assert.Null(Call(player, "probeHash", key, 3));
            Get<byte[,]>(player, "byteState")[0, 0] = 1;
            Assert.Null(Call(player, "probeHash", key, 2));
        }

        static string SourceFolder()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "src", "NotChessGame.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "src");
        }

        [Fact]
        public void EveryNamedImageExistsAndEveryTauntHasAnAvatar()
        {
            string src = SourceFolder();
            var named = Directory.GetFiles(src, "*.xaml").Concat(new[] { "Piece.cs", "MiniField.cs" }.Select(f => Path.Combine(src, f)))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Images/[\w/]+\.(png|gif)").Select(m => m.Value))
                .Concat(WarCries.capturing_avatars.Concat(WarCries.passing_avatars).Select(p => "Images/Avatars" + p))
                .Distinct().ToList();
            Assert.Equal(42, named.Count);
            Assert.All(named, path => Assert.True(File.Exists(Path.Combine(src, path)), path));
            Assert.Equal(WarCries.capturing.Length, WarCries.capturing_avatars.Length);
            Assert.Equal(WarCries.passing.Length, WarCries.passing_avatars.Length);
        }
    }
}
