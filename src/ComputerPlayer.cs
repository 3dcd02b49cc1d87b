/*
 * Picks the computer's move with a depth-limited alpha-beta search over a private copy of the
 * board, run on a BackgroundWorker. getState must run first: it clones the live squares, sorts the
 * cloned pieces into this player's list and the opponent's list, builds a byte-coded board, takes
 * the current hash key and empties the transposition table. makeMove starts bgw_DoWork, which runs
 * either the plain search or the table-backed search from Board.Depth down to zero. Both searches
 * make and undo moves in place on the shared fields. bgw_RunWorkerCompleted then replays the best
 * root move on the live Board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Media.Animation;

namespace NotChessGame
{
    public partial class ComputerPlayer : IPlayer
    {
        #region Private variables
        private PlayerColor playerColor;
        /// <summary>
        /// Cloned squares the search moves pieces around on. The pieces in myPieces and
        /// opponentPieces are the same objects as the ones placed on these squares, so every move
        /// must update the lists, the squares and the piece together.
        /// </summary>
        private Square[,] boardState;
        private List<Piece> myPieces, opponentPieces;
        /// <summary>
        /// Source and destination of the root move AlphaBetaTT is trying right now. They are copied
        /// into from and to only when that move raises the best score.
        /// </summary>
        private IntPoint firstMoveFrom, firstMoveTo;
        /// <summary>
        /// Hash key of the position after the best root move found by AlphaBetaTT. It is written to
        /// Board.key when the move is played.
        /// </summary>
        private ulong firstKey;
        /// <summary>
        /// Depth at which the computer first captured along the line being searched, or -1 when it
        /// has not captured yet. It is passed to judgeBoard with every evaluation.
        /// </summary>
        private int firstKill;
        /// <summary>
        /// Read once from Board.Depth when the player is built. A node is the root exactly when its
        /// depth equals this value.
        /// </summary>
        private int maxDepth = Board.Depth;
        /// <summary>
        /// Best root move found so far, as table coordinates. A null from after the search means no
        /// move was found, and bgw_RunWorkerCompleted then does nothing.
        /// </summary>
        private IntPoint from, to;
        /// <summary>
        /// Maps a position key to stored bounds. getState replaces it with an empty table, so
        /// entries never carry over from one turn to the next.
        /// </summary>
        private Dictionary<ulong,TTState> TT;
        /// <summary>
        /// Per-cell piece codes from getPieceNumber, with 0 for an empty cell. AlphaBetaTT keeps it
        /// in step with boardState, and probeHash compares it to tell apart different positions
        /// that share a key.
        /// </summary>
        private byte[,] byteState;
        /// <summary>
        /// Zobrist key of the position the search is currently at. Each move changes it by XOR, and
        /// it is restored from a saved copy when the move is undone.
        /// </summary>
        private ulong key;
        BackgroundWorker bgw;
        /// <summary>
        /// Count of moves generated during the search, published to Board.NumberOfStates once a
        /// move is played.
        /// </summary>
        private int numberOfStates;
        #endregion
        #region Construtor
        /// <summary>
        /// Wires the worker's handlers once. Cancellation support has to be switched on, because
        /// BackgroundWorker.CancelAsync in stop throws InvalidOperationException otherwise.
        /// </summary>
        public ComputerPlayer (PlayerColor _playerColor)
        {
            playerColor = _playerColor;
            bgw = new BackgroundWorker();
            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw.WorkerSupportsCancellation = true;
        }
        /// <summary>
        /// Raised from bgw_DoWork at the start of each search, so its handlers run on the worker's
        /// thread rather than the UI thread.
        /// </summary>
        public event EventHandler lockGame;
        #endregion
        #region Public methods
        /// <summary>
        /// The search only ever sees the copy built here. ToSquare clones each piece, so the search
        /// can move pieces and flip their types without touching the live board. Cells without a
        /// piece keep byte 0, which is the code the hash update uses for an empty cell.
        /// </summary>
        public void getState(Square[,] _boardState)
        {
            numberOfStates = 0;
            // The search key starts from the live key, so it has to describe the same board that
            // is passed in.
            key = Board.key; 
            TT = new Dictionary<ulong, TTState>();
            boardState = new Square[Board.BoardWidth, Board.BoardHeight];
            myPieces = new List<Piece>();
            opponentPieces = new List<Piece>();
            byteState = new byte[Board.BoardWidth, Board.BoardHeight];
            for (int i = 0; i < Board.BoardWidth; i++)
            {
                for (int g = 0; g < Board.BoardHeight; g++)
                {
                    boardState[i, g] = _boardState[i, g].ToSquare();
                    Piece pp=null;
                    if (boardState[i, g].Piece != null)
                    {
                        pp = boardState[i, g].Piece;
                        if (pp.WhichPlayer == playerColor)
                            myPieces.Add(pp);
                        else
                            opponentPieces.Add(pp);
                        byteState[i, g] = pp.getPieceNumber();
                    }
                }
            }
        }
        /// <summary>
        /// Returns at once; the result arrives later through bgw_RunWorkerCompleted.
        /// BackgroundWorker throws InvalidOperationException if this is called while a search is
        /// still running.
        /// </summary>
        public void makeMove()
        {
            bgw.RunWorkerAsync();
        }
        /// <summary>
        /// Only requests cancellation. Every search node checks CancellationPending on entry and
        /// returns 0, and bgw_DoWork then marks the run as cancelled, so no move is played.
        /// </summary>
        public void stop()
        {
            bgw.CancelAsync();
        }
        #endregion
        #region AlphaBeta implementations
        /// <summary>
        /// Fail-hard alpha-beta search without a table. Each move is applied to boardState, to the
        /// piece lists and to the piece itself, searched one ply deeper with the other colour to
        /// move, and then undone. On return every shared field is therefore as it was on entry.
        /// Maximising nodes return beta on a cutoff and alpha otherwise; minimising nodes return
        /// alpha on a cutoff and beta otherwise.
        /// </summary>
        private int AlphaBeta(int depth, int alpha, int beta, PlayerColor _whichPlayer)
        {
            // The 0 returned after a cancel never leads to a played move, because
            // bgw_RunWorkerCompleted skips cancelled runs.
            if (bgw.CancellationPending)
                return 0;
            int value = 0;
            BoardState boardResult = Board.Instance.isTerminal(playerColor, myPieces, opponentPieces);

            //I win
            if (boardResult == BoardState.IWin)
                return Board.Instance.judgeBoard(boardState, myPieces, opponentPieces, firstKill)*100; // *100, so this state is more interesting and elegant

            //Draw
            if (boardResult == BoardState.Draw)
                return Board.Instance.judgeBoard(boardState, myPieces, opponentPieces, firstKill) + 100; // +100, so this state is more interesting and elegant

            //OppWins or EndOfDepth
            if (boardResult == BoardState.OppWins || depth == 0)
                return Board.Instance.judgeBoard(boardState, myPieces, opponentPieces, firstKill);

            //ALPHA BETA HERE
            if (_whichPlayer == playerColor)
            {
                // IM PLAYER
                //choose every piece, which is mine
                int n = myPieces.Count;
                Random rand = new Random();
                int cnt = 0;
                // Each piece is visited exactly once, starting from a random offset, so moves with
                // equal scores are not always tried in the same order. rand.Next() is never
                // negative, and index is reduced modulo n before each use. For example, with n = 3
                // and a start of 7, the pieces are visited in the order 1, 2, 0. With no pieces
                // the loop does not run, so the modulo never divides by zero.
                int index = rand.Next();
                while (cnt < n)
                {
                    index %= n;
                    Piece p = myPieces[index];
                    //from this piece choose every square where I can move. 
                    List<Square> possibleMoves = Board.chooseCorrectSquares(p, boardState);
                    foreach (Square s in possibleMoves)
                    {
                        //statistika
                        numberOfStates++;
                        IntPoint from = p.TablePosition;
                        Piece killPiece = s.Piece;
                        int lastFirstKill = firstKill;
                        // An empty destination gives null, whose IndexOf is -1. For a capture, the
                        // index is kept so the piece can be put back at the same position, which
                        // keeps the list indices used by the enclosing loops valid.
                        int ind = opponentPieces.IndexOf(killPiece);
                        if (ind != -1)
                        {
                            // depth counts down from maxDepth, so a larger value means an earlier
                            // capture by the computer. firstKill keeps the earliest capture on the
                            // line being searched, is restored on undo and is passed to judgeBoard.
                            if (depth > firstKill)
                                firstKill = depth;


                            opponentPieces.RemoveAt(ind);
                        }
                        // Order matters here: the source square is cleared through p.TablePosition
                        // before that is reassigned to the destination. Every move flips the
                        // moving piece between Knight and Soldier, and the undo flips it back.
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[p.TablePosition.X, p.TablePosition.Y].Piece = null;
                        p.TablePosition = s.TablePosition;

                        //recursion
                        value = AlphaBeta(depth - 1, alpha, beta, _whichPlayer == PlayerColor.Black ? PlayerColor.White : PlayerColor.Black);
                        // The undo runs in reverse: the mover goes back to its source and its type
                        // is flipped back, and the destination gets the captured piece, or null,
                        // again.
                        boardState[from.X, from.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = killPiece;
                        p.TablePosition = from;
                        //getBack the situation
                        if (ind != -1)
                        {
                            opponentPieces.Insert(ind, killPiece);
                        }
                        // Restoring firstKill stops a capture on this branch from affecting the
                        // scores of sibling branches.
                        firstKill = lastFirstKill;

                        if (value > alpha)
                        {
                            alpha = value;
                            // Only root moves are recorded. p.TablePosition is read after the
                            // undo, so it holds the source cell again.
                            if (depth == maxDepth)
                            {
                                this.from = p.TablePosition;
                                this.to = s.TablePosition;
                            }
                            
                        }
                        // Once alpha reaches beta, the minimising parent already has a reply worth
                        // at most beta, so the remaining moves here cannot change its choice.
                        if (alpha >= beta)
                            return beta;
                    }
                    index++;
                    cnt++;
                }
                return alpha;
            }
            else
            {
                // DO MIN, but alpha doesn't change, beta changes. alpha changes when it is my player.
                //now check for opponent
                int cn = opponentPieces.Count;
                Random rand = new Random();
                int cnt = 0;
                int index = rand.Next();
                while (cnt < cn)
                {
                    index %= cn;
                    Piece p = opponentPieces[index];
                    //from this piece choose every square where I can move.
                    List<Square> possibleMoves = Board.chooseCorrectSquares(p, boardState);
                    foreach (Square s in possibleMoves)
                    {
                        //statistika
                        numberOfStates++;
                        IntPoint from = p.TablePosition;
                        Piece killPiece = s.Piece;
                        // firstKill is not touched on this side, because it tracks only the
                        // computer's captures.
                        int ind = myPieces.IndexOf(killPiece);
                        if (ind != -1)
                        {
                            myPieces.RemoveAt(ind);
                        }
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[p.TablePosition.X, p.TablePosition.Y].Piece = null;
                        p.TablePosition = s.TablePosition;

                        //recursion
                        value = AlphaBeta(depth - 1, alpha, beta, _whichPlayer == PlayerColor.Black ? PlayerColor.White : PlayerColor.Black);
                        boardState[from.X, from.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = killPiece;
                        p.TablePosition = from;
                        //getBack the situation
                        if (ind != -1)
                        {
                            myPieces.Insert(ind, killPiece);
                        }

                        // The opponent minimises. beta drops with each better reply, and once it
                        // meets alpha the maximising parent would never choose this line.
                        if (value < beta)
                        {
                            beta = value;                            
                        }
                        if (alpha >= beta)
                            return alpha;
                    }
                    index++;
                    cnt++;
                }
                return beta;
            }    
        }

        /// <summary>
        /// Runs the same search as AlphaBeta, backed by a transposition table and a running Zobrist
        /// key, and returns the best value found rather than a clamped bound. On entry, a stored
        /// entry can settle the node at once or narrow the window. On exit, the result is stored as
        /// an exact value or as a bound, depending on where it fell in that window. byteState is
        /// changed and restored together with boardState, because probeHash compares it.
        /// </summary>
        private int AlphaBetaTT(int depth, int alpha, int beta, PlayerColor _whichPlayer)
        {
            if (bgw.CancellationPending)
                return 0;
            TTState ttState = null;
            if ((ttState = probeHash(key, depth)) != null)
            {
                // A stored lower bound at or above beta, or a stored upper bound at or below
                // alpha, settles the node without a search; otherwise the window shrinks to the
                // stored bounds. For example, with a window of 0..50 and a stored lower bound of
                // 60, the node returns 60.
                if (ttState.LowerBound >= beta)
                {
                    return ttState.LowerBound;
                }
                if (ttState.UpperBound <= alpha)
                {
                    return ttState.UpperBound;
                }
                alpha = Math.Max(alpha, ttState.LowerBound);
                beta = Math.Min(beta, ttState.UpperBound);
            }
            BoardState boardResult = Board.Instance.isTerminal(playerColor, myPieces, opponentPieces);
            //I win
            if (boardResult == BoardState.IWin)
                return Board.Instance.judgeBoard(boardState, myPieces, opponentPieces, firstKill) * 100; // *100, so this state is more interesting and elegant

            //Draw
            if (boardResult == BoardState.Draw)
                return Board.Instance.judgeBoard(boardState, myPieces, opponentPieces, firstKill);

            //OppWins or EndOfDepth
            if (boardResult == BoardState.OppWins || depth == 0)
                return Board.Instance.judgeBoard(boardState, myPieces, opponentPieces, firstKill);

            //ALPHA BETA HERE WITH TRANSPOSITION TABLE CUTOFFS        
            int value;
            if (_whichPlayer == playerColor)
            {
                //Max
                value = Int32.MinValue;
                // value holds the best child score so far, and currentAlpha is the lower edge of
                // the window passed to children. Because value starts from Int32.MinValue, the
                // cutoff tests value against beta rather than currentAlpha.
                int currentAlpha = alpha;
                bool cutoff = false;

                // IM PLAYER
                //choose every piece, which is mine
                int n = myPieces.Count;
                Random rand = new Random();
                int cnt = 0;
                int index = rand.Next();
                while (cnt < n && !cutoff)
                {
                    index %= n;
                    Piece p = myPieces[index];
                    //from this piece choose every square where I can move. 
                    List<Square> possibleMoves = Board.chooseCorrectSquares(p, boardState);
                    foreach (Square s in possibleMoves)
                    {
                        // Each root move is noted before the cutoff test, but it is kept in from
                        // and to only when its score beats currentAlpha.
                        if (depth == maxDepth)
                        {
                            firstMoveFrom = p.TablePosition;
                            firstMoveTo = s.TablePosition;
                        }
                        // The cutoff is tested before each move, using the scores of the moves
                        // already tried. The break leaves the foreach, and the cutoff flag then
                        // ends the while.
                        if (value >= beta)
                        {
                            cutoff = true;
                            break;
                        }
                        //statistika
                        numberOfStates++;

                        //calculating newKey
                        IntPoint from = p.TablePosition;
                        Piece killPiece = s.Piece;
                        byte killPieceNumber = 0;
                        if (killPiece != null)
                            killPieceNumber = killPiece.getPieceNumber();
                        byte pieceNumber = p.getPieceNumber();
                        ulong lastKeyValue = key;

                        // Incremental Zobrist update. Flip the side to move, XOR out whatever
                        // stood on the destination (code 0 for an empty square) and the mover on
                        // its source, and XOR in an empty source; the mover goes in on the
                        // destination once its type has flipped. XOR undoes itself, so restoring
                        // the saved key after the move is enough.
                        key = key ^ Board.playerKey;
                        key = key ^ Board.ZobristTable[s.TablePosition.X, s.TablePosition.Y, killPieceNumber];
                        key = key ^ Board.ZobristTable[p.TablePosition.X, p.TablePosition.Y, pieceNumber];
                        key = key ^ Board.ZobristTable[p.TablePosition.X, p.TablePosition.Y, 0];

                        int lastFirstKill = firstKill;
                        int ind = opponentPieces.IndexOf(killPiece);
                        if (ind != -1)
                        {  
                            if (depth > firstKill)
                                firstKill = depth;

                            opponentPieces.RemoveAt(ind);
                        }
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[p.TablePosition.X, p.TablePosition.Y].Piece = null;
                        p.TablePosition = s.TablePosition;

                        //editing byteState
                        byteState[from.X, from.Y] = 0;
                        byteState[p.TablePosition.X, p.TablePosition.Y] = p.getPieceNumber();
                        // The mover's code is read after its type has flipped, so the key and the
                        // byte board describe the piece as it now stands.
                        key = key ^ Board.ZobristTable[p.TablePosition.X, p.TablePosition.Y, p.getPieceNumber()];

                        value = Math.Max(value, AlphaBetaTT(depth - 1, currentAlpha, beta, _whichPlayer == PlayerColor.Black ? PlayerColor.White : PlayerColor.Black));

                        if (value > currentAlpha)
                        {
                            if (depth == maxDepth)
                            {
                                this.from = firstMoveFrom;
                                this.to = firstMoveTo;
                                // key still describes the position after this move at this point,
                                // because it is restored only further down.
                                firstKey = key;
                            }
                            currentAlpha = value;
                        }

                        boardState[from.X, from.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = killPiece;
                        p.TablePosition = from;
                        if(ind!=-1)
                        {
                            opponentPieces.Insert(ind, killPiece);
                        }
                        firstKill = lastFirstKill;
                        //fixing byteState
                        byteState[s.TablePosition.X, s.TablePosition.Y] = killPieceNumber;
                        byteState[p.TablePosition.X, p.TablePosition.Y] = p.getPieceNumber();

                        //fixing key
                        key = lastKeyValue;
                    }
                    index++;
                    cnt++;
                }
            }
            else
            {
                value = Int32.MaxValue;
                int currentBeta = beta;
                bool cutoff = false;
                // DO MIN, but alpha doesn't change, beta changes. alpha changes when it is my player.
                //now check for opponent
                int cn = opponentPieces.Count;
                Random rand = new Random();
                int cnt = 0;
                int index = rand.Next();
                while (cnt < cn && !cutoff)
                {
                    index %= cn;
                    Piece p = opponentPieces[index];
                    //from this piece choose every square where I can move.
                    List<Square> possibleMoves = Board.chooseCorrectSquares(p, boardState);
                    foreach (Square s in possibleMoves)
                    {
                        // The minimising mirror of the test above: once the best reply is at or
                        // below alpha, the maximising parent will not choose this line.
                        if (value <= alpha)
                        {
                            cutoff = true;
                            break;
                        }
                        //statistika
                        numberOfStates++;
                        //calculating newKey
                        IntPoint from = p.TablePosition;
                        Piece killPiece = s.Piece;
                        byte killPieceNumber = 0;
                        if (killPiece != null)
                            killPieceNumber = killPiece.getPieceNumber();
                        byte pieceNumber = p.getPieceNumber();
                        ulong lastKeyValue = key;

                        key = key ^ Board.playerKey;
                        key = key ^ Board.ZobristTable[s.TablePosition.X, s.TablePosition.Y, killPieceNumber];
                        key = key ^ Board.ZobristTable[p.TablePosition.X, p.TablePosition.Y, pieceNumber];
                        key = key ^ Board.ZobristTable[p.TablePosition.X, p.TablePosition.Y, 0];


                        int ind = myPieces.IndexOf(killPiece);
                        if (ind != -1)
                        {
                            myPieces.RemoveAt(ind);
                        }
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[p.TablePosition.X, p.TablePosition.Y].Piece = null;
                        p.TablePosition = s.TablePosition;

                        //editing byteState
                        byteState[from.X, from.Y] = 0;
                        byteState[p.TablePosition.X, p.TablePosition.Y] = p.getPieceNumber();
                        key = key ^ Board.ZobristTable[p.TablePosition.X, p.TablePosition.Y, p.getPieceNumber()];

                        value = Math.Min(value, AlphaBetaTT(depth - 1, alpha, currentBeta, _whichPlayer == PlayerColor.Black ? PlayerColor.White : PlayerColor.Black));
                        // currentBeta is passed to later children so they can cut off against the
                        // best reply found so far.
                        currentBeta = Math.Min(currentBeta, value);                        
                        
                       
                        boardState[from.X, from.Y].Piece = p;
                        p.PieceType = p.PieceType == PieceType.Knight ? PieceType.Soldier : PieceType.Knight;
                        boardState[s.TablePosition.X, s.TablePosition.Y].Piece = killPiece;
                        p.TablePosition = from;
                        if (ind != -1)
                        {
                            myPieces.Insert(ind, killPiece);
                        }
                        //fixing byteState
                        byteState[s.TablePosition.X, s.TablePosition.Y] = killPieceNumber;
                        byteState[p.TablePosition.X, p.TablePosition.Y] = p.getPieceNumber();

                        key = lastKeyValue;
                    }
                    
                    index++;
                    cnt++;
                }
            }

            // alpha and beta here are the window after any narrowing by a stored entry. A value at
            // or below alpha is only an upper bound, a value at or above beta is only a lower
            // bound, and a value in between is exact. For example, with a window of 10..20, a
            // value of 25 is stored as a lower bound.
            if (value <= alpha)
                recordHash(depth, value, value, saveToTT.upperbound);
            if (value > alpha && value < beta)
                recordHash(depth, value, value, saveToTT.both);
            if (value >= beta)
                recordHash(depth, value, value, saveToTT.lowerbound);
            return value;
        }
        #endregion
        #region Hash table methods
        /// <summary>
        /// Returns the entry only if it was stored for this player colour, searched at least as
        /// deep as depth, and its byte board matches the current one element by element. This
        /// rejects a different position that happens to share the key.
        /// </summary>
        TTState probeHash(ulong key, int depth)
        {
            TTState ttState = null;
            if (TT.ContainsKey(key))
            {
                ttState = TT[key];
                // Depth counts the plies still to search, so an entry searched deeper than this
                // node needs is still accepted.
                if (ttState.PlayerColor != playerColor || ttState.Depth < depth || !this.areEqual<byte>(ttState.ByteState, byteState))
                {
                    ttState = null;
                }
            }
            return ttState;
        }

        /// <summary>
        /// True when both arrays have the same lengths and equal elements.
        /// </summary>
        bool areEqual<T>(T[,] first, T[,] second)
        {
            if (first.GetLength(0) != second.GetLength(0) || first.GetLength(1) != second.GetLength(1))
                return false;
            for (int i = 0; i < first.GetLength(0); i++)
                for (int g = 0; g < first.GetLength(1); g++)
                    if (!EqualityComparer<T>.Default.Equals(first[i, g], second[i, g]))
                        return false;
            return true;
        }

        enum saveToTT { lowerbound, upperbound, both };
        /// <summary>
        /// Stores a new entry under the current key, replacing any older entry whatever its depth.
        /// The byte board is cloned because byteState keeps changing as the search goes on. Only
        /// the bounds named by what are assigned.
        /// </summary>
        void recordHash(int depth, int lowerbound, int upperbound, saveToTT what)
        {
            TTState record = new TTState();
            record.Depth = depth;
            record.PlayerColor = playerColor;
            record.ByteState = (byte[,])byteState.Clone();

            if (what == saveToTT.both)
            {
                record.LowerBound = lowerbound;
                record.UpperBound = upperbound;
            }
            else if (what == saveToTT.lowerbound)
                record.LowerBound = lowerbound;
            else if (what == saveToTT.upperbound)
                record.UpperBound = upperbound;
            
            // Dictionary.Add throws ArgumentException on a duplicate key, so any existing entry is
            // removed first.
            if (TT.ContainsKey(key))
            {
                TT.Remove(key);
            }
            
            TT.Add(key, record);
        }
        #endregion
        #region Backgroundworker's methods
        /// <summary>
        /// Runs after the search, but only when it was not cancelled, did not fail and found a
        /// move; a failure is shown. The search worked on copies, so the chosen move is replayed
        /// by position on the live Board.SquaresTable. If makeMove was called on the UI thread,
        /// BackgroundWorker raises this event back on that thread.
        /// </summary>
        void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show("Błąd podczas ruchu komputera:" + Environment.NewLine + e.Error.ToString(), "Krytyczny błąd", MessageBoxButton.OK, MessageBoxImage.Stop);
            if (e.Cancelled || e.Error != null || from == null)
                return;
            // from and to index the live Board.SquaresTable, so the live piece is moved here, not
            // the clone the search worked on.
            Square starting = Board.SquaresTable[from.X, from.Y];
            Piece p = starting.Piece;
            // The key recorded with the chosen move is published, so the next getState starts from
            // the position after this move.
            Board.key = firstKey;
            Board.NumberOfStates = numberOfStates;
            Square going = Board.SquaresTable[to.X, to.Y];
            //doing the move on squaresTable
            p.move(going.TablePosition, going.Position, true);
            Board.cleanAfterMove(p, going, starting);
            Board.Instance.player_madeMove();
        }

        void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared first, so a run that finds no move leaves from null, which
            // bgw_RunWorkerCompleted checks for.
            from = null;
            to = null;
            numberOfStates = 0;
            // -1 means no capture yet. Captures happen only at depths from maxDepth down to 1, so
            // any capture depth is larger and replaces it.
            firstKill = -1;
            e.Cancel = false;
            if (lockGame != null)
            {
                lockGame(this, new EventArgs());
            }
            int value;
            // Both searches start with the full int range as the window and with this player to
            // move.
            if (Board.WhichAlphaBeta == AlphaBetaType.AlphaBetaTT)
                value = AlphaBetaTT(maxDepth, Int32.MinValue, Int32.MaxValue, playerColor);
            else
                value = AlphaBeta(maxDepth, Int32.MinValue, Int32.MaxValue, playerColor);
            if (bgw.CancellationPending)
                e.Cancel = true;
            // e.Result holds the root score, while the move itself is passed on through the from
            // and to fields.
            e.Result = value;
        }
        #endregion
    }
}
