/*
 * Holds the one game board: the grid of squares, the pieces on it, whose turn it is, a move
 * history with undo and redo, and the move generation and scoring used by the computer's search.
 * Mouse clicks go from piece_PieceClicked and square_SquareClicked into Piece.move and
 * cleanAfterMove, which records each move through saveMove in static history lists that undo,
 * redo, getMoves and capturedPiece read. Much of the state is static, so the Instance singleton
 * and the static helpers share one SquaresTable and one history. Setup runs setInitialValues, then
 * initializeFields to allocate the grid and players, then createSquares and createPlayers;
 * fillZobristTable must run before createInitialKey. The view learns of redraws, locking and
 * finished moves through four events, and choosePlayer hands the turn to the current IPlayer.
 */
namespace NotChessGame
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Search variant choice. The starting value comes from InitialWhichAlphaBeta, which
    /// setInitialValues copies into WhichAlphaBeta.
    /// </summary>
    public enum AlphaBetaType
    {
        AlphaBeta,
        AlphaBetaTT
    }

    /// <summary>
    /// Instancja planszy. Blokada pozwala korzystać tylko z jednej instancji do wszelkich operacji w grze!
    /// </summary>
    public sealed class Board
    {
        /// <summary>
        /// Liczba ruchów bez bicia, po których kończy się gra.
        /// </summary>
        public const int suddenDeath = 60;

        /// <summary>
        /// Uchwyt do kanwy, zeby dodawac do niej bijace figury.
        /// </summary>
        public static BoardView parent;

        // blokada pracowania na kilku instancjach
        private static readonly Board instance = new Board();

        /// <summary>
        /// Each handler that changes the selection (both click handlers, undo and redo) first
        /// returns every square in this list to its normal state and then sets the list to null, so
        /// old highlights do not remain.
        /// </summary>
        List<Square> validSquares; // lista możliwych pól dla ostatniej zaznaczonej figury

        /// <summary>
        /// Null when nothing is selected; square_SquareClicked acts only while it is set, and
        /// resets it to null after a drop or after a click on the piece's own square.
        /// </summary>
        Piece draggedPiece; // aktualnie przeciatgana figura LMB

        // wektory do przechowywania ruchów w celu cofania ich
        static List<Square[]> squaresHistory;
        /// <summary>
        /// These two lists run in parallel, one entry per move: piecesHistory holds [moved piece,
        /// captured piece or null] and squaresHistory holds [from square, to square]. They are
        /// static so the static cleanAfterMove and saveMove can record moves without the instance.
        /// </summary>
        static List<Piece[]> piecesHistory;
        /// <summary>
        /// Count of moves now applied; entries below it can be undone, and entries from it up to
        /// the list count can be redone. undo decrements it, while redo and saveMove increment it.
        /// </summary>
        static int historyIterator;

        // gracze
        private IPlayer player1, player2;
        /// <summary>
        /// While true, choosePlayer returns without asking either player to move; initializeFields
        /// sets it back to false.
        /// </summary>
        private bool computerPaused = false;
        public bool ComputerPaused
        {
            get { return computerPaused; }
            set { computerPaused = value; }
        }

        /// <summary>
        /// Subscribed to both players' lockGame events in initializeFields. It re-raises the
        /// request as LockCurtain, the same event that undo and redo raise, so the view locks input
        /// in one place.
        /// </summary>
        private void player_lockGame(object sender, EventArgs e)
        {
            // zablokuj planszę do czasu wykonania sie ruchu przez komputer
            if (LockCurtain != null)
                LockCurtain(this, new EventArgs());
        }

        // odpowiednie ustawienie zmiennych statycznych
        public static PlayerType InitialWhitePlayer = PlayerType.Human, InitialBlackPlayer = PlayerType.Human;
        /// <summary>
        /// Starting values that setInitialValues copies into the working statics at the start of a
        /// game.
        /// </summary>
        public static PlayerColor InitialWhichPlayer = PlayerColor.White;
        public static AlphaBetaType InitialWhichAlphaBeta = AlphaBetaType.AlphaBetaTT;

        public static int[,] InitialPlayersPositions;
        /// <summary>
        /// setInitialValues assigns it the InitialPlayersPositions reference, so both names refer
        /// to the same array. createPlayers reads it and needs at least BoardWidth by BoardHeight
        /// cells.
        /// </summary>
        private static int[,] PlayersPositions;

        // typy graczy
        private static PlayerType WhitePlayer = PlayerType.Human, BlackPlayer = PlayerType.Human;
        /// <summary>
        /// Color to move. Piece clicks and hover highlights are accepted only for pieces of this
        /// color, and choosePlayer uses it to pick player1 or player2.
        /// </summary>
        public static PlayerColor WhichPlayer = PlayerColor.White;

        // zobrist
        public static ulong[,,] ZobristTable;

        // rozmiary planszy
        public static int BoardHeight;
        /// <summary>
        /// Width and height size SquaresTable and the Zobrist table, and they are the bounds
        /// validSquare checks, so any grid passed to the move and scoring helpers must have these
        /// dimensions.
        /// </summary>
        public static int BoardWidth;

        public static int Depth;

        // algorytm przeszukiwania
        public static AlphaBetaType WhichAlphaBeta;

        // licznik ruchów od momentu ostatniej bitej figury
        public static int howManyMovesAfterKill;

        // klucz planszy i gracza
        public static ulong key, playerKey;

        // zmienna przechowująca liczbę stanów
        public static int NumberOfStates;

        // metoda zwracająca aktualnego gracza (client-side)
        public PlayerType currentPlayerType()
        {
            // Any color other than White, None included, returns the black player's type.
            if (WhichPlayer == PlayerColor.White)
                return WhitePlayer;
            else return BlackPlayer;
        }

        // tablica z polami
        public static Square[,] SquaresTable;
        /// <summary>
        /// Private so that only the static instance exists. It sets the scoring weights: 8 per
        /// piece of material difference, and 1 per capture available; an attacker costs 8 + 1 = 9.
        /// </summary>
        private Board()
        {
            pointsForKilling = 8;
            pointsForPossibilityOfKilling = 1;
        }
        public static Board Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// These events carry no data. createSquares raises DrawBoard, createPlayers raises
        /// DrawPlayers, undo, redo and player_lockGame raise LockCurtain, and player_madeMove
        /// raises PlayerMadeMove, each only when it has subscribers.
        /// </summary>
        public event EventHandler DrawBoard;
        public event EventHandler DrawPlayers;
        public event EventHandler LockCurtain;
        public event EventHandler PlayerMadeMove;

        /// <summary>
        /// Wykonywana po kliknięciu myszą na jedno z przedstawionych pól.
        /// </summary>
        void square_SquareClicked(object sender, EventArgs e)
        {
            Square tmpSquare = (Square)sender;

            // The click is ignored unless the square is highlighted as a legal target or holds the
            // selected piece itself; clicking the selected piece's own square cancels the
            // selection below.
            if (tmpSquare.IndicatingPossibleMove == false && tmpSquare.Piece != draggedPiece)
                return;

            if (draggedPiece != null) // podniesiono jakąś figurę
            {
                // The origin square is looked up from the piece's stored position before move is
                // called, so it still names the square being left.
                Square previousSquare = SquaresTable[draggedPiece.TablePosition.X, draggedPiece.TablePosition.Y];
                tmpSquare.mouseLeft();

                // Highlights are cleared before either outcome, so no square keeps its
                // possible-move look after a drop or a cancel.
                if (validSquares != null && validSquares.Count > 0)
                {
                    foreach (Square squareInList in validSquares)
                        squareInList.returnToNormalState();
                    validSquares.Clear();
                    validSquares = null;
                }
                draggedPiece.deselectPiece(); // usuwa obramowanie

                if (tmpSquare.Piece == draggedPiece) // upuszczono w to samo miejsce
                {
                    draggedPiece = null;
                    return;
                }
                // Animated move, then cleanAfterMove empties the origin, removes any captured
                // piece, records the history entry and puts the piece on the target.
                draggedPiece.move(tmpSquare.TablePosition, tmpSquare.Position, true);
                cleanAfterMove(draggedPiece, tmpSquare, previousSquare);
                draggedPiece = null; // reset
            }
        }

        /// <summary>
        /// Metoda wykonywana przy kliknięciu LMB na którąkolwiek figurę.
        /// </summary>
        private void piece_PieceClicked(object sender, EventArgs e)
        {
            Piece clickedPiece = (Piece)sender;
            // With a piece already selected, clicking an enemy piece is a capture attempt. Its
            // square is outlined green and handled as a square click, which moves the piece only
            // if that square is among the highlighted targets.
            if (draggedPiece != null && draggedPiece.WhichPlayer != clickedPiece.WhichPlayer) // ktos chce zrobic ruch jezeli juz wybral figure
            {
                SquaresTable[clickedPiece.TablePosition.X, clickedPiece.TablePosition.Y].Field.Stroke = Brushes.Green;
                square_SquareClicked(SquaresTable[clickedPiece.TablePosition.X, clickedPiece.TablePosition.Y], new EventArgs());
                return;
            }
            // A click on a piece of the side not to move, with no enemy capture pending, does
            // nothing.
            if (WhichPlayer != clickedPiece.WhichPlayer) // ktos probuje wziac nie swoja figure
                return;
            clickedPiece.mouseLeft();
            clickedPiece.Selected = true;

            // Earlier highlights are dropped before the new selection is shown, so switching
            // between own pieces leaves only the new piece's targets lit.
            if (validSquares != null && validSquares.Count != 0) // tymczasowa poprawka błędu podwójnego zaznaczenia pola
            {
                foreach (Square tmpSquare in validSquares)
                {
                    tmpSquare.returnToNormalState();
                }
                validSquares.Clear();
                validSquares = null;
            }

            if (draggedPiece != null)
                draggedPiece.deselectPiece();
            draggedPiece = null;

            // Selected was set true above; if it reads false after the deselection above, the
            // click ends with no selection and only a hover highlight.
            if (clickedPiece.Selected == false)
            {
                clickedPiece.mouseEntered();
                return;
            }
            draggedPiece = clickedPiece;
            draggedPiece.selectPiece(); // zaznacza figurę

            // The targets come from the live SquaresTable, and their order in the list fixes the
            // index each one gets in showPossibleMoves.
            validSquares = chooseCorrectSquares(clickedPiece, SquaresTable); // wybiera pola zgodne z zasadami ruchu figury

            showPossibleMoves(validSquares);
        }

        private void piece_MouseEnteredPiece(object sender, EventArgs e)
        {
            // podswietla figure jesli komputer nie analizuje
            Piece mousePiece = (Piece)sender;
            // No hover highlight for white pieces when player1 is a ComputerPlayer (checked by the
            // runtime type name), for a piece already selected, or for pieces of the side not to
            // move.
            if (mousePiece.WhichPlayer == PlayerColor.White && player1.GetType().Name == "ComputerPlayer")
                return;
            if (mousePiece.Selected) // figura jest zaznaczona
                return;
            if (WhichPlayer != mousePiece.WhichPlayer)
                return;
            mousePiece.mouseEntered(); // w innym przypadku podswietl jednak
        }

        private void piece_MouseLeftFromPiece(object sender, EventArgs e)
        {
            Piece mousePiece = (Piece)sender;
            mousePiece.mouseLeft();
        }

        private ulong random(Random rand)
        {
            // Builds a 64-bit key from two Next results. The shift binds tighter than XOR, so the
            // first value fills bits 0 to 30 and the second fills bits 32 to 62; bits 31 and 63
            // stay zero because Next(Int32.MaxValue) is below 2^31.
            return (((ulong)rand.Next(Int32.MaxValue)) ^ ((ulong)rand.Next(Int32.MaxValue)) << 32);
        }

        // pomocnicza funkcja wyswietlajaca mozliwe ruchy
        private void showPossibleMoves(List<Square> squaresList)
        {
            for (int index = 0; index < squaresList.Count; index++)
            {
                // Each target gets its zero-based position in the list along with the highlight.
                squaresList[index].indicatePossibleMove(index);
            }
        }

        // czysci plansze
        void clearAllPieces()
        {
            // Destroys every piece still on the grid and empties every square; resetGame calls
            // this before createPlayers builds the pieces again.
            foreach (Square square in SquaresTable)
            {
                if (square.Piece != null)
                    square.Piece.destroy();
                square.Piece = null;
            }
        }

        // sluzy do sprawdzenia czy skoczek bije zaznaczona figure
        private int checkIfKnightsKill(Square[,] board, PlayerColor whichPlayer, IntPoint tablePosition)
        {
            // Puts a hypothetical knight of whichPlayer's color on the square being tested. Knight
            // moves are symmetric, so any enemy knight it can reach can also reach this square,
            // and each one counts as an attacker worth pointsForKilling + 1, which is 9.
            Piece tmpPiece = new Piece(whichPlayer, PieceType.Knight);
            tmpPiece.TablePosition = tablePosition;

            List<Square> available = chooseCorrectSquares(tmpPiece, board);

            int points = 0;
            Piece tmp;
            foreach (Square field in available)
            {
                tmp = field.Piece;
                if (tmp != null && tmp.WhichPlayer != whichPlayer && tmp.PieceType == PieceType.Knight)
                {
                    points += pointsForKilling + 1;
                }
            }
            return points;
        }

        // sluzy do sprawdzenia czy zolnierz bije zaznaczona figure
        private int checkIfSoldiersKill(Square[,] board, PlayerColor whichPlayer, IntPoint tablePosition)
        {
            // The same reverse test for soldiers. The one-step orthogonal moves are symmetric, so
            // each enemy soldier directly next to the square attacks it and costs 9 points.
            Piece tmpPiece = new Piece(whichPlayer, PieceType.Soldier);
            tmpPiece.TablePosition = tablePosition;

            List<Square> available = chooseCorrectSquares(tmpPiece, board);

            int points = 0;
            Piece tmp;
            foreach (Square field in available)
            {
                tmp = field.Piece;
                if (tmp != null && tmp.WhichPlayer != whichPlayer && tmp.PieceType == PieceType.Soldier)
                {
                    points += pointsForKilling + 1;
                }
            }
            return points;
        }

        // wykrywa czy przeciwnik bije zaznaczona figure
        private int checkIfOpponentKills(Square[,] board, PlayerColor whichPlayer, IntPoint tablePosition)
        {
            // Adds both penalties. Two adjacent enemy soldiers and one enemy knight a knight's
            // move away give 3 × 9 = 27.
            int minusResult = 0;
            minusResult += checkIfKnightsKill(board, whichPlayer, tablePosition);
            minusResult += checkIfSoldiersKill(board, whichPlayer, tablePosition);
            return minusResult;
        }

        // procedury wypelniajace zobrist i klucz
        public void fillZobristTable()
        {
            // One random key per square and per value 0 to 4; createInitialKey uses index 0 for an
            // empty square and the piece number otherwise. playerKey is drawn from the same
            // generator.
            ZobristTable = new ulong[BoardWidth, BoardHeight, 5];
            Random rand = new Random();
            for (int xIndex = 0; xIndex < BoardWidth; xIndex++)
                for (int yIndex = 0; yIndex < BoardHeight; yIndex++)
                    for (int q = 0; q < 5; q++)
                        ZobristTable[xIndex, yIndex, q] = random(rand);
            playerKey = random(rand);
        }

        public void createInitialKey()
        {
            // XORs one entry per square: index 0 when the square is empty, otherwise
            // getPieceNumber, which must be below 5 to fit the table's third dimension. It needs
            // both ZobristTable and a populated SquaresTable.
            key = 0;
            // bierzemy kolejne pola
            for (int xIndex = 0; xIndex < BoardWidth; xIndex++)
            {
                for (int yIndex = 0; yIndex < BoardHeight; yIndex++)
                {
                    Piece tmpPiece = SquaresTable[xIndex, yIndex].Piece;
                    byte val = 0;
                    // patrzymy czy jest na nim figura czy nie

                    if (tmpPiece != null)
                        val = tmpPiece.getPieceNumber();
                    key ^= ZobristTable[xIndex, yIndex, val];
                }
            }
        }

        /// <summary>
        /// Procedura wykonywana po ukończeniu przez dowolnego gracza ruchu.
        /// </summary>
        public void player_madeMove()
        {
            // Signals that a player has finished a move; with no subscribers nothing happens.
            if (PlayerMadeMove != null)
                PlayerMadeMove(this, new EventArgs());
        }

        public static void setInitialValues()
        {
            // Must run before initializeFields, which builds the player objects from WhitePlayer
            // and BlackPlayer, and before createPlayers reads PlayersPositions. It leaves
            // howManyMovesAfterKill unchanged.
            PlayersPositions = InitialPlayersPositions;
            WhitePlayer = InitialWhitePlayer;
            BlackPlayer = InitialBlackPlayer;
            WhichPlayer = InitialWhichPlayer;
            WhichAlphaBeta = InitialWhichAlphaBeta;
        }
        // pomiar ewaluacji
        int pointsForKilling;
        int pointsForPossibilityOfKilling;

        /// <summary>
        /// Funkcja oceniająca sytuację na planszy wg algorytmu.
        /// </summary>
        public int judgeBoard(Square[,] _state, List<Piece> myPieces, List<Piece> opponentPieces, int firstKill)
        {
            // Scores the position for the side that owns myPieces, where higher is better.
            // Material difference counts 8 per piece, or 108 when the opponent has one piece left:
            // 3 pieces against 1 gives 2 × 108 = 216, and 3 against 2 gives 8.
            int result = 0;
            
            // roznica liczby figur
            int bilans = myPieces.Count - opponentPieces.Count;
            // gdy przeciwnikowi zostala ostatnia figura, roznica liczy sie znacznie mocniej

            if (opponentPieces.Count == 1)
                result += bilans * (pointsForKilling + 100);
            else result += bilans * pointsForKilling;

            // firstKill is added as given, unless it is -1, which marks it as absent.
            if (firstKill != -1) // ktos mnie bije
                result += firstKill;

            // sprawdz mozliwosc bicia
            List<Square> available;

            // Null entries are skipped. Each of my pieces gains 1 per enemy piece on a square it
            // can move to, and loses 9 per enemy knight a knight's move away and per enemy soldier
            // one orthogonal step away. Example: a soldier at (2,2) with an enemy soldier at (3,2)
            // gains 1 and loses 9, a net -8 on top of material.
            foreach (Piece tempPiece in myPieces)
            {
                if (tempPiece != null)
                {
                    // sprawdza czy moja figura (tempPiece) moze bic ktoras z figur przeciwnika
                    available = chooseCorrectSquares(tempPiece, _state);
                    foreach (Square field in available)
                    {
                        if (field.Piece != null && field.Piece.WhichPlayer != tempPiece.WhichPlayer)
                            result += pointsForPossibilityOfKilling;
                    }
                    result -= checkIfOpponentKills(_state, tempPiece.WhichPlayer, tempPiece.TablePosition);
                }
            }

            return result;
        }

        // zwraca wektor napisow z wykonanymi ruchami
        public List<string> getMoves()
        {
            // Only moves below historyIterator are listed, so undone moves waiting for redo are
            // left out. With nothing applied the list is empty.
            List<string> result = new List<string>();

            if (historyIterator == 0)
                return result;

            string line;
            Piece piece;
            Piece kill;
            Square previous, next;

            // Each line is "Białe: " or "Czarne: " by the mover's color, then "bije " if that move
            // captured, then the from and to positions through formattedString.
            for (int index = 0; index < historyIterator; index++)
            {
                line = "";

                piece = piecesHistory[index][0];
                kill = piecesHistory[index][1];
                previous = squaresHistory[index][0];
                next = squaresHistory[index][1];

                // okresl ktory gracz zrobił ruch
                if (piece.WhichPlayer == PlayerColor.White)
                    line += "Białe: ";
                else line += "Czarne: ";

                if (kill != null)
                    line += "bije ";

                line += previous.TablePosition.formattedString() + " " + next.TablePosition.formattedString();

                result.Add(line);
            }
            return result;
        }

        // pomocnicza metoda wypisujaca stan tablicy squareow
        public static string showState(Square[,] state)
        {
            // One text line per y; each cell on it is written as getPieceNumber, or 0 when empty,
            // followed by a space.
            string result = "";

            for (int yIndex = 0; yIndex < state.GetLength(1); yIndex++)
            {
                for (int xIndex = 0; xIndex < state.GetLength(0); xIndex++)
                {
                    if (state[xIndex, yIndex].Piece != null)
                        result += state[xIndex, yIndex].Piece.getPieceNumber() + " ";
                    else result += "0 ";
                }
                result += Environment.NewLine;
            }
            return result;
        }

        /// <summary>
        /// Metoda czyszczaca plansze i umieszczajaca na niej figury.
        /// </summary>
        public void resetGame()
        {
            // Empties the history so undo and redo have nothing left, then removes every piece and
            // builds the pieces again from PlayersPositions. The turn and the no-capture counter
            // are not reset here.
            historyIterator = 0;
            squaresHistory = new List<Square[]>();
            piecesHistory = new List<Piece[]>();
            clearAllPieces();
            createPlayers();
        }

        // tworzenie pol planszy
        public void createSquares()
        {
            try
            {
                // SquaresTable must already be allocated by initializeFields. Squares with even x
                // + y are Wheat and odd ones Brown, so (0,0) is Wheat and (1,0) is Brown; each
                // square is wired to square_SquareClicked.
                for (int x = 0; x < BoardWidth; x++)
                {
                    for (int y = 0; y < BoardHeight; y++)
                    {
                        Square tmpSquare;
                        if ((x + y) % 2 == 0)
                        {
                            tmpSquare = new Square(Brushes.Wheat);
                            SquaresTable[x, y] = tmpSquare;
                        }
                        else
                        {
                            tmpSquare = new Square(Brushes.Brown);
                            SquaresTable[x, y] = tmpSquare;
                        }
                        tmpSquare.SquareClicked += new EventHandler(square_SquareClicked);
                    }
                }
                if (DrawBoard != null)
                    DrawBoard(this, new EventArgs());
            }
            catch (Exception ex)
            {
                // Any exception is shown in a message box and not rethrown, so DrawBoard is not
                // raised if the failure came first.
                MessageBox.Show("Błąd podczas tworzenia planszy:" + Environment.NewLine + ex.ToString(), "Krytyczny błąd", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }
        // tworzenie figur
        public void createPlayers()
        {
            try
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    for (int y = 0; y < BoardHeight; y++)
                    {
                        // Cell codes are 0 for empty, 1 and 2 for white, 3 and 4 for black. The
                        // type is the code itself up to 2 and the code minus 2 above that; the
                        // color is code / 3 + 1. Trace: 4 gives type 2 (Knight) and color 4/3+1 =
                        // 2 (Black); 2 gives Knight and 2/3+1 = 1 (White).
                        if (PlayersPositions[x, y] != 0)
                        {
                            // na podstawie tablicy tworzy figurę
                            PieceType pt = (PieceType)((PlayersPositions[x, y] <= 2) ? PlayersPositions[x, y] : PlayersPositions[x, y] - 2);
                            PlayerColor pl = (PlayerColor)((PlayersPositions[x, y] / 3) + 1);
                            Piece newPiece = new Piece(pt, pl);
                            SquaresTable[x, y].Piece = newPiece;
                            // The piece stores its own grid position; the click handlers and undo
                            // and redo find its square from this.
                            newPiece.TablePosition = new IntPoint(x, y);

                            // łączy zdarzenia z figurami
                            newPiece.PieceClicked += new EventHandler(piece_PieceClicked);
                            newPiece.MouseEnteredPiece += new EventHandler(piece_MouseEnteredPiece);
                            newPiece.MouseLeftFromPiece += new EventHandler(piece_MouseLeftFromPiece);
                        }
                    }
                }
                if (DrawPlayers != null)
                    DrawPlayers(this, new EventArgs());
            }
            catch (Exception ex)
            {
                // As in createSquares, the error is reported and not rethrown, so DrawPlayers is
                // skipped if the failure came first.
                MessageBox.Show("Błąd podczas tworzenia graczy:" + Environment.NewLine + ex.ToString(), "Krytyczny błąd", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }
        public bool undo(bool animate)
        {
            // Returns false when nothing is applied. Otherwise it locks the view and reverts the
            // entry at historyIterator - 1.
            if (historyIterator == 0) // nie ma czego cofac
                return false;

            if (LockCurtain != null)
                LockCurtain(this, new EventArgs());

            Piece pieceORG, destroyedPieceORG;

            // usuwam figurę z tablicy
            pieceORG = piecesHistory[historyIterator - 1][0];
            destroyedPieceORG = piecesHistory[historyIterator - 1][1];

            // The piece's current square is emptied first, so a captured piece can be put back
            // there afterwards.
            Square currentORG = SquaresTable[pieceORG.TablePosition.X, pieceORG.TablePosition.Y];
            currentORG.Piece = null;
            if (validSquares != null && validSquares.Count > 0)
            {
                foreach (Square squareInList in validSquares)
                    squareInList.returnToNormalState();
                validSquares.Clear();
                validSquares = null;
            }

            // przywracam ją na miejsce
            Square previousORG = squaresHistory[historyIterator - 1][0];
            previousORG.Piece = pieceORG;
            if (draggedPiece != null)
            {
                draggedPiece.deselectPiece();
                draggedPiece = null;
            }
            pieceORG.move(previousORG.TablePosition, previousORG.Position, animate);
            if (destroyedPieceORG != null)
            {
                // A captured piece is added back to the view's canvas through the static parent,
                // which must be set by now. It is put back on the square where it was taken and
                // revived.
                parent.canvas.Children.Add(destroyedPieceORG.PieceImage);
                currentORG.Piece = destroyedPieceORG;
                destroyedPieceORG.resurrect();
            }
            // The entry stays in the lists, so redo can replay it until saveMove truncates them.
            historyIterator--;
            return true;
        }
        public bool redo(bool animate)
        {
            // Returns false when every recorded move is applied. Otherwise it replays the entry at
            // historyIterator without calling saveMove, so the history lists stay as they are.
            if (historyIterator == piecesHistory.Count) // nie da sie juz posunac dalej
                return false;

            if (LockCurtain != null)
                LockCurtain(this, new EventArgs());

            Piece pieceORG, destroyedPieceORG;

            // usuwam figurę z tablicy
            pieceORG = piecesHistory[historyIterator][0];
            destroyedPieceORG = piecesHistory[historyIterator][1];

            Square currentORG = SquaresTable[pieceORG.TablePosition.X, pieceORG.TablePosition.Y];
            currentORG.Piece = null;
            if (validSquares != null && validSquares.Count > 0)
            {
                foreach (Square squareInList in validSquares)
                    squareInList.returnToNormalState();
                validSquares.Clear();
                validSquares = null;
            }

            // przestawiam ją na nowe miejsce
            Square nextORG = squaresHistory[historyIterator][1];
            nextORG.Piece = pieceORG;
            if (draggedPiece != null)
            {
                draggedPiece.deselectPiece();
                draggedPiece = null;
            }
            // The captured piece is destroyed after the mover has taken its square, because
            // nextORG.Piece already refers to the mover.
            pieceORG.move(nextORG.TablePosition, nextORG.Position, animate);
            if (destroyedPieceORG != null)
            {
                destroyedPieceORG.destroy();
            }
            historyIterator++;
            return true;
        }

        public void initializeFields()
        {
            // Allocates the grid at the current size and an empty history. Player objects follow
            // WhitePlayer and BlackPlayer, so setInitialValues must come first, and createSquares
            // must come after.
            SquaresTable = new Square[BoardWidth, BoardHeight];
            squaresHistory = new List<Square[]>();
            piecesHistory = new List<Piece[]>();
            historyIterator = 0;
            computerPaused = false;

            // utworzenie dowolnych graczy 
            if (WhitePlayer == PlayerType.Computer)
                player1 = new ComputerPlayer(PlayerColor.White);
            else player1 = new HumanPlayer(PlayerColor.White);

            if (BlackPlayer == PlayerType.Computer)
                player2 = new ComputerPlayer(PlayerColor.Black);
            else player2 = new HumanPlayer(PlayerColor.Black);

            // Lock requests from both players reach the view as LockCurtain through
            // player_lockGame.
            player1.lockGame += new EventHandler(player_lockGame);
            player2.lockGame += new EventHandler(player_lockGame);
        }

        public void changePlayer()
        {
            // Any value other than Black, None included, becomes Black.
            if (WhichPlayer == PlayerColor.Black)
                WhichPlayer = PlayerColor.White;
            else WhichPlayer = PlayerColor.Black;
        }

        public void stopPlayer()
        {
            // Stops only the player whose turn it is.
            if (WhichPlayer == PlayerColor.Black)
                player2.stop();
            else player1.stop();
        }

        public void choosePlayer()
        {
            // tu się sprawdza czy nie ma pauzy
            if (computerPaused)
                return;

            // The player first receives the live SquaresTable and is then asked to move.
            // HumanPlayer does nothing in either call, so a human turn goes on only through
            // clicks.
            if (WhichPlayer == PlayerColor.White)
            {
                player1.getState(SquaresTable);
                player1.makeMove();
            }
            else
            {
                player2.getState(SquaresTable);
                player2.makeMove();
            }
        }

        public bool capturedPiece()
        {
            // sprawdza czy ostatni ruch byl biciem
            if (historyIterator > 0 && piecesHistory.Count > 0 && piecesHistory[historyIterator - 1][1] != null)
                return true;
            return false;
        }

        /// <summary>
        /// Procedura wykonywana po przestawieniu figury na nowe pole.
        /// </summary>
        public static void cleanAfterMove(Piece draggedPiece, Square clickedSquare, Square previousSquare)
        {
            // Order matters. The origin is emptied, any occupant of the target is destroyed and
            // recorded as the capture, the move is saved, and only then does the target take the
            // mover; reading clickedSquare.Piece after placing the mover would lose the captured
            // piece.
            previousSquare.Piece = null;
            Piece destroyedPiece = null;

            if (clickedSquare.Piece != null)
            {
                destroyedPiece = clickedSquare.Piece;
                destroyedPiece.destroy();
            }

            // zapamietaj ruch w celu mozliwosci cofnij
            saveMove(draggedPiece, destroyedPiece, previousSquare, clickedSquare);

            clickedSquare.Piece = draggedPiece;
        }

        public static bool validSquare(Square[,] board, PieceType pieceType, PlayerColor whichPlayer, IntPoint tablePosition)
        {
            // Bounds are checked before the grid is indexed, so off-board targets are rejected
            // without an exception. A square is allowed when it is empty or held by the other
            // color.
            if (tablePosition.X < BoardWidth && tablePosition.X >= 0 && tablePosition.Y < BoardHeight && tablePosition.Y >= 0)
            {
                // pole wolne lub zajete przez przeciwnika
                if ((board[tablePosition.X, tablePosition.Y].Piece != null &&
                    board[tablePosition.X, tablePosition.Y].Piece.WhichPlayer != whichPlayer) ||
                    board[tablePosition.X, tablePosition.Y].Piece == null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Procedura wybierajaca pola, na ktore moze sie ruszyc figura.
        /// </summary>
        public static List<Square> chooseCorrectSquares(Piece piece, Square[,] board)
        {
            // Types other than Soldier and Knight get an empty list.
            PieceType pieceType = piece.PieceType;
            PlayerColor whichPlayer = piece.WhichPlayer;
            IntPoint tablePosition = piece.TablePosition;

            List<Square> availableSquares = new List<Square>();
            switch (pieceType)
            {
                case PieceType.Soldier:
                    // Soldier moves one step in +x, +y, -x, -y order; enemy-held squares are
                    // included, which is how captures are offered.
                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X + 1, tablePosition.Y)))
                        availableSquares.Add(board[tablePosition.X + 1, tablePosition.Y]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X, tablePosition.Y + 1)))
                        availableSquares.Add(board[tablePosition.X, tablePosition.Y + 1]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X - 1, tablePosition.Y)))
                        availableSquares.Add(board[tablePosition.X - 1, tablePosition.Y]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X, tablePosition.Y - 1)))
                        availableSquares.Add(board[tablePosition.X, tablePosition.Y - 1]);

                    break;
                case PieceType.Knight:
                    // Knight: eight L-shaped jumps in rotational order starting at (+1, -2), each
                    // kept only if validSquare accepts it.
                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X + 1, tablePosition.Y - 2)))
                        availableSquares.Add(board[tablePosition.X + 1, tablePosition.Y - 2]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X + 2, tablePosition.Y - 1)))
                        availableSquares.Add(board[tablePosition.X + 2, tablePosition.Y - 1]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X + 2, tablePosition.Y + 1)))
                        availableSquares.Add(board[tablePosition.X + 2, tablePosition.Y + 1]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X + 1, tablePosition.Y + 2)))
                        availableSquares.Add(board[tablePosition.X + 1, tablePosition.Y + 2]);


                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X - 1, tablePosition.Y + 2)))
                        availableSquares.Add(board[tablePosition.X - 1, tablePosition.Y + 2]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X - 2, tablePosition.Y + 1)))
                        availableSquares.Add(board[tablePosition.X - 2, tablePosition.Y + 1]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X - 2, tablePosition.Y - 1)))
                        availableSquares.Add(board[tablePosition.X - 2, tablePosition.Y - 1]);

                    if (validSquare(board, pieceType, whichPlayer, new IntPoint(tablePosition.X - 1, tablePosition.Y - 2)))
                        availableSquares.Add(board[tablePosition.X - 1, tablePosition.Y - 2]);
                    break;
            }
            return availableSquares;
        }

        /// <summary>
        /// Sluzy do zapisu kazdego ruchu dokonanego na planszy
        /// 2. wersja -> mozna cofnac kilka ruchow, a potem ewentualnie skorzystac z redo.
        /// tyczy to rowniez mozliwosci gry z komputerem i zastosowania tej metody w jego funkcjach.
        /// </summary>
        public static void saveMove(Piece piece, Piece destroyedPiece, Square previousSquare, Square nextSquare)
        {
            int howMany;

            // jezeli byla jakas cofnieta operacja to je trzeba usunac
            if (historyIterator < piecesHistory.Count)
            {
                howMany = piecesHistory.Count - historyIterator;
                piecesHistory.RemoveRange(historyIterator, howMany);
                squaresHistory.RemoveRange(historyIterator, howMany);
            }

            // tablice zawierajace figury i pola z ktorymi wykonano ruch
            Piece[] pieceArray = new Piece[2];
            pieceArray[0] = piece;
            pieceArray[1] = destroyedPiece;

            Square[] squaresArray = new Square[2];
            squaresArray[0] = previousSquare;
            squaresArray[1] = nextSquare;

            // iterator potrzebny do undo
            piecesHistory.Add(pieceArray);
            squaresHistory.Add(squaresArray);
            historyIterator++;
        }
        // zwraca czy gra sie skonczyla (liczba figur = 1) lub upłynął wymaganych limit bez bicia i określa wynik gry
        public bool endGame(ref string message)
        {
            // Counts every white and black piece on SquaresTable.
            int whitePieces = 0;
            int blackPieces = 0;

            // szukanie pozostalych figur
            for (int i = 0; i < SquaresTable.GetLength(0); i++)
            {
                for (int j = 0; j < SquaresTable.GetLength(1); j++)
                {
                    Square temp = SquaresTable[i, j];
                    if (temp.Piece != null && temp.Piece.WhichPlayer == PlayerColor.White)
                        whitePieces++;
                    else if (temp.Piece != null && temp.Piece.WhichPlayer == PlayerColor.Black)
                        blackPieces++;
                }
            }

            // The no-capture limit is checked first, so once howManyMovesAfterKill reaches 60 the
            // result goes by piece count: 4 white against 2 black is a white win, and equal counts
            // are a draw. This method reads the counter but does not update it.
            if (howManyMovesAfterKill >= suddenDeath)
            {
                message = "Mało bić. ";
                // po tylu ruchach bez bicia liczymy kto ma wiecej figur
                if (whitePieces > blackPieces)
                    message += "Białe wygrały!";
                else if (whitePieces < blackPieces)
                    message += "Czarne wygrały!";
                else message += "Remis!";

                return true;
            }
            else if (whitePieces == 1 && blackPieces == 1)
            {
                // One piece each is a draw; after that, a side with no pieces loses. When no
                // condition holds, false is returned and message is left untouched.
                message = "Remis!";
                return true;
            }
            else if (whitePieces == 0)
            {
                message = "Czarne wygrały!";
                return true;
            }
            else if (blackPieces == 0)
            {
                message = "Białe wygrały!";
                return true;
            }
            return false;
        }

        // metoda uproszczona
        public BoardState isTerminal(PlayerColor myColor, List<Piece> pieces1, List<Piece> pieces2)
        {
            // Works on piece lists instead of the grid. One piece each is a draw; when one list is
            // empty, the color of the first piece in the other list decides whether myColor wins.
            if (pieces1.Count == 1 && pieces2.Count == 1)
                return BoardState.Draw;
            else if (pieces1.Count == 0)
            {
                if (myColor == pieces2[0].WhichPlayer)
                    return BoardState.IWin;
                else return BoardState.OppWins;
            }
            else if (pieces2.Count == 0)
            {
                if (myColor == pieces1[0].WhichPlayer)
                    return BoardState.IWin;
                else return BoardState.OppWins;
            }
            return BoardState.NonDecisive;
        }
    }
    /// <summary>
    /// Result of isTerminal, seen from the myColor argument.
    /// </summary>
    public enum BoardState
    {
        NonDecisive,
        OppWins,
        IWin,
        Draw
    }
}
