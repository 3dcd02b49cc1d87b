/*
 * Runs the game window: it sets the static Board settings, subscribes to Board events that draw
 * squares, labels, borders and piece images on a canvas, and reacts to each piece animation
 * starting and stopping. A move raises PieceMoves, which shows the input-blocking curtain, then
 * PieceStops, which updates the sudden-death counter, switches player, rebuilds the history list,
 * restacks pieces and either waits (paused), ends the game or asks the board for the next player.
 * Four flags (compMove, undoRedoMove, newGameBool, endGame) are shared across handlers and gate
 * the pause, undo, redo and new-game buttons. The visibility of the pause button doubles as the
 * paused state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace NotChessGame
{
    public partial class BoardView : Window
    {
        /// <summary>
        /// The single Board obtained from Board.Instance; static settings such as BoardWidth or
        /// SquaresTable are read from the Board type directly.
        /// </summary>
        private Board board;
        
        /// <summary>
        /// Set true by piece_PieceMoves while a piece animation runs and cleared in
        /// piece_PieceStops; playComputer_MouseDown does not restart the computer while it is set.
        /// </summary>
        private bool compMove = false;
        /// <summary>
        /// Set by undo_MouseUp or redo_MouseUp before asking the board to step. While it is set,
        /// further undo/redo clicks are ignored, the next piece stop resets the sudden-death
        /// counter instead of incrementing it, and board_PlayerMadeMove clears the remark instead
        /// of choosing one.
        /// </summary>
        private bool undoRedoMove = false;
        /// <summary>
        /// True from a new-game click until the first timer tick, so repeated clicks in that 500 ms
        /// window return early.
        /// </summary>
        private bool newGameBool = false;
        /// <summary>
        /// Set once board.endGame reports a result and cleared only by a new game; while set, undo
        /// and redo do nothing and resuming only clears ComputerPaused.
        /// </summary>
        private bool endGame = false;
        /// <summary>
        /// One shared white glow, 4 units wide, attached to any button under the mouse and removed
        /// when the mouse leaves.
        /// </summary>
        private OuterGlowBitmapEffect glowEffect;
        
        public BoardView()
        {
            InitializeComponent();

            glowEffect = new OuterGlowBitmapEffect();
            glowEffect.GlowColor = Color.FromArgb(255, 255, 255, 255);
            glowEffect.GlowSize = 4.0;

            newGameBool = false;

            // inicjalizacja wartosci startowych
            Board.InitialWhichPlayer = PlayerColor.White;
            // Static settings are assigned first so they are already in place when Board.Instance
            // is fetched and setInitialValues runs.
            Board.InitialWhitePlayer = PlayerType.Human;
            Board.InitialBlackPlayer = PlayerType.Computer;
            Board.BoardWidth = 8;
            Board.BoardHeight = 8;
            Board.Depth = 5;
            // Must follow the width and height assignments, because setInitialPlayersPositions
            // sizes and fills its array from them.
            Board.InitialPlayersPositions = setInitialPlayersPositions();

            Board.parent = this;
            board = Board.Instance;
            Board.setInitialValues();
            // utworzenie zdarzen zachodzacych na planszy
            board.DrawBoard += new EventHandler(board_DrawBoard);
            board.DrawPlayers += new EventHandler(board_DrawPlayers);
            board.LockCurtain += new EventHandler(board_LockCurtain);
            board.PlayerMadeMove += new EventHandler(board_PlayerMadeMove);

            // narysowanie planszy
            createBoard();
        }

        /// <summary>
        /// After a normal move a computer remark with avatar may be shown; after an undo or redo
        /// the remark and avatar are cleared instead.
        /// </summary>
        private void board_PlayerMadeMove(Object sender, EventArgs e)
        {
            if (!undoRedoMove)
            {
                setWarCry();
            }
            else
            {
                tips.Content = "";
                avatar.Source = null;
            }
        }

        #region metody porzadkujace program
        // metoda porzadkujaca metody rysujace plansze - nie tworzy licznikow planszy
        public void createBoard()
        {
            // Leaves the curtain visible; it is hidden later by dt_Tick after a new game, by the
            // play button, or by a piece stop while not paused.
            menuBar_FadeIn();
            bubble_FadeInAndOut();

            OuterGlowBitmapEffect glow = new OuterGlowBitmapEffect();
            glow.GlowColor = Colors.Honeydew;
            glow.GlowSize = 10;
            newGame.BitmapEffect = glow;
            currentPlayer.BitmapEffect = glow;

            curtainLock(true);
            // czyszczenie kontrolek odpowiadajacych za wyswietlanie zawartosci planszy
            canvas.Children.Clear();
            historyMoves.Items.Clear();

            // rysowanie planszy
            board.initializeFields();
            board.createSquares();
            board.createPlayers();
            
            currentPlayer.Content = "";
        }

        // metoda zwraca poczatkowe ustawienie graczy
        public int[,] setInitialPlayersPositions()
        {
            // Array is indexed [column, row]. Only columns 1 to width-2 are filled, so the corner
            // columns and all middle rows stay 0. For an 8-wide board, columns 1 to 6 get
            // 2,1,2,1,2,1 in row 0 and 3,4,3,4,3,4 in the last row.
            int[,] positions = new int[Board.BoardWidth, Board.BoardHeight];
            
            // The counter is a byte, so this loop relies on BoardWidth staying within the byte
            // range.
            for (byte i = 1; i < Board.BoardWidth-1; i++)
            {
                // dzieki uzyciu modulo automatycznie wyznaczam poczatkowe ustawienie graczy
                positions[i, 0] = (i % 2) + 1;
                positions[i, Board.BoardHeight - 1] = ((i + 1) % 2) + 3;
            }

            return positions;
        }

        // blokowanie planszy
        private void piece_PieceMoves(Object sender, EventArgs e)
        {
            // Marks a move in progress and blocks input until piece_PieceStops runs.
            compMove = true;

            // nieaktywnosc planszy
            curtain.Visibility = Visibility.Visible;
        }

        // przeprowadzanie operacji na danych (poruszanie graczami, dodawanie historii ruchow, wyswietlanie wyniku gry)
        private void piece_PieceStops(Object sender, EventArgs e)
        {
            // przy zyciu do "nagłej śmierci" nie bede zwiekszal ilosci ruchow przy undo i redo
            if (!undoRedoMove)
            {
                // Normal moves count toward sudden death; an undo or redo starts the count again
                // from zero.
                Board.howManyMovesAfterKill++;
            }
            else
            {
                Board.howManyMovesAfterKill = 0;
            }

            // ustawianie informacji o tym co sie stanie gdy Board.howManyMovesAfterKill osiagnie okreslony limit
            setBubbleText();

            // The player is switched before the label below is set, so the label shows whose turn
            // comes next.
            board.changePlayer();
            
            // The list is rebuilt in full from board.getMoves rather than appended to, then
            // scrolled so the latest move is visible; an empty history skips the scroll.
            historyMoves.Items.Clear();
            foreach (string move in board.getMoves())
            {
                historyMoves.Items.Add(move);
            }
            if (historyMoves.Items.Count > 0)
            {
                historyMoves.ScrollIntoView(historyMoves.Items.GetItemAt(historyMoves.Items.Count - 1));
            }
            
            // Every piece image is raised above squares, labels and borders after each move, so a
            // moved piece never ends up drawn beneath a field.
            for (int i = 0; i < Board.BoardWidth; i++)
            {
                for (int j = 0; j < Board.BoardHeight; j++)
                {
                    if (Board.SquaresTable[i, j].Piece != null)
                    {
                        ZOrderHelper.BringToFront(canvas, Board.SquaresTable[i, j].Piece.PieceImage);
                    }
                }
            }

            //obsluga etykiety informujacej o tym, czyj przyszedl czas na ruch
            if (Board.WhichPlayer == PlayerColor.White)
            {
                currentPlayer.Content = "Białe";
            }
            else
            {
                currentPlayer.Content = "Czarne";
            }

            // Both flags are cleared here, after the move has fully finished animating.
            compMove = false;
            undoRedoMove = false;

            // odblokowanie planszy
            if (pauseComputer.Visibility == Visibility.Visible)
            {
                curtain.Visibility = Visibility.Collapsed;
            }
            else
            {
                return;
            }

            // sprawdzenie czy gra juz dobiegla konca i jestli nie wykonywany jest w tym momencie ruch komputera
            // jezeli koniec gry i trwa ruch komputera, to sprawdzenie nastapi po zakonczeniu ruchu komputera
            string text = "";
            // endGame fills text with the result, which replaces the turn label; WhichPlayer
            // becomes None so no side is to move.
            if (board.endGame(ref text))
            {
                currentPlayer.Content = text;
                Board.WhichPlayer = PlayerColor.None;
                endGame = true;
            }
            else if (!compMove)
            {
                // Otherwise the board is asked to start the next turn.
                board.choosePlayer();
            }
        }

        private void setBubbleText()
        {
            // The countdown is Board.suddenDeath minus the moves since the last kill. The suffix
            // follows Polish plurals: 1 gives "ruch"; 2-4, 22-24, 32-34 give "ruchy"; 12-14 and
            // every other count, 0 included, give "ruchów".
            int move_counter = Board.suddenDeath - Board.howManyMovesAfterKill;
            // Extra cases: 23 has 23 % 10 = 3 and 23 / 10 = 2, giving "ruchy"; 13 has 13 / 10 = 1,
            // giving "ruchów". A negative count such as -2 has -2 % 10 = -2 in C#, which fails the
            // > 1 test and gives "ruchów".
            bubbleText.Content = "Do \"nagłej śmierci\" \njeszcze " + move_counter.ToString();
            if (move_counter == 1)
                bubbleText.Content += " ruch";
            else if (
                move_counter % 10 < 5 &&
                move_counter % 10 > 1 &&
                move_counter / 10 != 1
                )
                bubbleText.Content += " ruchy";
            else
                bubbleText.Content += " ruchów";
        }
        #endregion

        #region  metody rysujace plansze
        /// <summary>
        /// Places each square's field at its column and row offset from the board's top-left point.
        /// With Square.Size 60 and the point at (100, 50), square (2, 1) has its top-left at (220,
        /// 110), its Position (the centre) at (250, 140), and its TablePosition at (2, 1).
        /// </summary>
        private void board_DrawBoard(Object sender, EventArgs e)
        {
            try
            {
                int boardWidth = Board.BoardWidth;
                int boardHeight = Board.BoardHeight;
                IntPoint point = calculateBoardPosition();

                // tlo planszy
                Rectangle board = new Rectangle();
                board.Width = boardWidth * Square.Size;
                board.Height = boardHeight * Square.Size;
                board.Fill = Brushes.White;
                board.Margin = new Thickness(point.X, point.Y, 0, 0);
                canvas.Children.Add(board);

                // rysowanie pol planszy
                for (int i = 0; i < boardWidth; i++)
                {
                    for (int j = 0; j < boardHeight; j++)
                    {
                        Square square = Board.SquaresTable[i, j];

                        int x = i * Square.Size + point.X;
                        int y = j * Square.Size + point.Y;

                        square.Position = new IntPoint(x + Square.Size / 2, y + Square.Size / 2);
                        square.TablePosition = new IntPoint(i, j);

                        square.Field.Margin = new Thickness(x, y, 0, 0);
                        canvas.Children.Add(square.Field);
                    }
                }

                // rysowanie licznika wierszy planszy
                for (int i = 0; i < boardHeight; i++)
                {
                    // Row numbers 1 to height go in a column to the left of the board, each
                    // shifted to sit level with its row.
                    Label legend = new Label();
                    legend.FontSize = 17;
                    legend.FontFamily = new FontFamily("Verdana");

                    legend.Content = (i + 1).ToString();
                    // wyrownanie etykiety w poziomie
                    legend.Margin = new Thickness(
                        point.X - Square.Size / 2 - 5,
                        i * Square.Size + point.Y + Square.Size / 3 - 5,
                        0,
                        0
                        );
                    canvas.Children.Add(legend);
                }

                // rysowanie licznika kolumn planszy
                for (int j = 0; j < boardWidth; j++)
                {
                    // Column letters come from j + 65, the code of 'A', so an 8-wide board gets A
                    // to H below the last row.
                    Label legend = new Label();
                    ZOrderHelper.BringToFront(canvas, legend);
                    legend.FontSize = 17;
                    legend.FontFamily = new FontFamily("Verdana");

                    legend.Content = ((char)(j + 65)).ToString();
                    // wyrownnie etykiety w poziomie
                    legend.Margin = new Thickness(
                        (j) * Square.Size + point.X + Square.Size / 3 - 5,
                        boardHeight * Square.Size + point.Y + Square.Size / 3 - 10,
                        0,
                        0
                       );
                    canvas.Children.Add(legend);
                    ZOrderHelper.BringToFront(canvas, legend);
                }

                // wykonczenie wyswietlania planszy
                int grainWidth = 12;

                Rectangle topBorder = new Rectangle();
                Rectangle rightBorder = new Rectangle();
                Rectangle bottomBorder = new Rectangle();
                Rectangle leftBorder = new Rectangle();

                // okreslenie wielkosci wykonczen planszy
                topBorder.Width = bottomBorder.Width = boardWidth * Square.Size + grainWidth;
                topBorder.Height = bottomBorder.Height = grainWidth;
                leftBorder.Height = rightBorder.Height = boardHeight * Square.Size + grainWidth;
                leftBorder.Width = rightBorder.Width = grainWidth;

                // kolor wykonczen
                leftBorder.Fill = topBorder.Fill = rightBorder.Fill = bottomBorder.Fill = Brushes.CadetBlue;

                // pozycjonowanie wykonczen
                topBorder.Margin = new Thickness(point.X, point.Y - grainWidth, 0, 0);
                rightBorder.Margin = new Thickness(point.X + boardWidth * Square.Size, point.Y, 0, 0);
                bottomBorder.Margin = new Thickness(point.X - grainWidth, point.Y + boardHeight * Square.Size, 0, 0);
                leftBorder.Margin = new Thickness(point.X - grainWidth, point.Y - grainWidth, 0, 0);

                // wyswietlenie wykonczen
                canvas.Children.Add(topBorder);
                canvas.Children.Add(rightBorder);
                canvas.Children.Add(bottomBorder);
                canvas.Children.Add(leftBorder);
            }
            catch (Exception exc)
            {
                // Any drawing failure is reported in a message box and not rethrown, so the window
                // stays open with whatever was added so far.
                MessageBox.Show(
                    "Błąd podczas rysowania planszy:" + Environment.NewLine + exc.ToString(),
                    "Krytyczny błąd",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand
                    );
            }
        }

        // metoda rysujaca graczy
        private void board_DrawPlayers(Object sender, EventArgs e)
        {
            // Each piece image is centred horizontally on its square's centre and lifted by three
            // quarters of its height, so the lower quarter of the image overlaps the square's
            // centre.
            int boardWidth = Board.BoardWidth;
            int boardHeight = Board.BoardHeight;

            try
            {
                for (int i = 0; i < boardWidth; i++)
                {
                    for (int j = 0; j < boardHeight; j++)
                    {
                        Piece piece = Board.SquaresTable[i, j].Piece;

                        if (piece != null)
                        {
                            IntPoint point = new IntPoint(Board.SquaresTable[i, j].Position.X, Board.SquaresTable[i, j].Position.Y);
                            TranslateTransform translate = new TranslateTransform(
                                point.X - piece.ImageWidth / 2,
                                point.Y - (piece.ImageHeight / 4 * 3)
                                );
                            piece.PieceImage.RenderTransform = translate;
                            piece.Position = point;
                            canvas.Children.Add(piece.PieceImage);

                            // Every drawn piece reports animation start and stop to this window;
                            // these two handlers drive the whole move cycle.
                            piece.PieceMoves += new EventHandler(piece_PieceMoves);   // dodanie nowej obslugi zdarzenia
                            piece.PieceStopes += new EventHandler(piece_PieceStops);   // dodanie nowej obslugi zdarzenia
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(
                    "Błąd podczas rysowania graczy:" + Environment.NewLine + exc.ToString(),
                    "Krytyczny błąd",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand
                    );
            }
        }

        // metoda blokowania kurtyny
        private void board_LockCurtain(Object sender, EventArgs e)
        {
            // The handler sends the change through the window's Dispatcher, so LockCurtain may be
            // raised from a thread other than the UI thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate()
            {
                curtain.Visibility = Visibility.Visible;
            });
        }

        // metoda sluzaca do blokowania i odblokowwywania kurtyny
        private void curtainLock(bool state)
        {
            if (state)
            {
                curtain.Visibility = Visibility.Visible;
            }
            else
            {
                curtain.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Centres the board in the window. For a window 800 by 600 with an 8x8 board and
        /// Square.Size 60, this gives X = 400 - 240 = 160 and Y = 300 - 240 = 60. If board is still
        /// null the point stays (0, 0).
        /// </summary>
        private IntPoint calculateBoardPosition()
        {
            IntPoint point = new IntPoint(0, 0);

            try
            {
                if (board != null)
                {
                    double width = this.Width / 2;
                    double height = this.Height / 2;

                    int boardWidth = Board.BoardWidth;
                    int boardHeight = Board.BoardHeight;

                    point.X = (int)(width) - (boardWidth * (Square.Size) / 2);
                    point.Y = (int)(height) - (boardHeight * (Square.Size) / 2);
                }

                return point;
            }
            catch (NullReferenceException exc)
            {
                MessageBox.Show(
                    "Błąd podczas obliczania położenia planszy:" + Environment.NewLine + exc.ToString(),
                    "Krytyczny błąd",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand
                    ); 
                return point;
            }
        }
        #endregion

        #region metody obslugi zdarzen
        // sluzy do minimalizowania okna
        private void Minimize_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        // po nacisnieciu przycisku komputer wstrzymuje swoj ruch
        private void pauseComputer_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // Pausing blocks input, stops the board's player, and swaps the buttons; the hidden
            // pause button is what piece_PieceStops, undo and redo check.
            curtain.Visibility = Visibility.Visible;
            board.stopPlayer();
            pauseComputer.Visibility = Visibility.Hidden;
            playComputer.Visibility = Visibility.Visible;
        }

        // po nacisnieciu przycisku komputer nadal wykonuje swoj ruch
        private void playComputer_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            curtain.Visibility = Visibility.Collapsed;
            pauseComputer.Visibility = Visibility.Visible;
            playComputer.Visibility = Visibility.Hidden;

            // The computer is restarted only when no game has ended, no animation or undo/redo is
            // running, and the side to move is a computer; in every other case only the pause flag
            // is cleared.
            if (!endGame && !compMove && !undoRedoMove)
            {
                board.ComputerPaused = false;
                if(board.currentPlayerType() == PlayerType.Computer)
                {
                board.choosePlayer();
                }
            }
            else
            {
                board.ComputerPaused = false;
            }
        }

        // Obsluga przycisku wylaczajacego program
        private void exit_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        
        // cofanie ruchu
        private void undo_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            // Undo is allowed only while paused and when no undo or redo is already animating.
            if (undoRedoMove || pauseComputer.Visibility == Visibility.Visible)
            {
                return;
            }

            bool unMove = false;
            if (!endGame)
            {
                undoRedoMove = true;
                // When board.undo returns false the flag is cleared at once; when it returns true
                // the flag stays set until piece_PieceStops clears it.
                unMove = board.undo(false);

                if (!unMove) undoRedoMove = false;
            }
        }

        // odtwarzanie ruchu
        private void redo_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            if (undoRedoMove || pauseComputer.Visibility == Visibility.Visible)
            {
                return;
            }

            bool unMove = false;
            if (!endGame)
            {
                undoRedoMove = true;
                // Same flag handling as undo: cleared here on false, otherwise left for
                // piece_PieceStops.
                unMove = board.redo(false);

                if (!unMove) undoRedoMove = false;
            }
        }

        // obsluga zdarzenia myszy wunkcjonujaca przy przesuwaniu okna
        private void move_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        // rozpoczecie nowej gry
        private void newGame_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The glow set in createBoard is removed on the first click.
            if (newGame.BitmapEffect != null)
                newGame.BitmapEffect = null;

            if (newGameBool)
            {
                return;
            }

            // A new game always starts in the unpaused button state, even if the computer was
            // paused before.
            pauseComputer.Visibility = Visibility.Visible;
            playComputer.Visibility = Visibility.Hidden;

            newGameBool = true;
            endGame = false;



            tips.Content = "";
            avatar.Source = null;

            Board.WhichPlayer = Board.InitialWhichPlayer;

            // After the reset the computer is held paused and the board is blocked; the 500 ms
            // timer then unpauses it and starts play.
            board.resetGame();

            DispatcherTimer dt = new DispatcherTimer();
            board.ComputerPaused = true;
            curtainLock(true);
            dt.Interval = new TimeSpan(0, 0, 0, 0, 500);
            dt.Tick += new EventHandler(dt_Tick);
            dt.Start();


            // These two calls run right away, before the timer's first tick calls choosePlayer.
            board.fillZobristTable();
            board.createInitialKey();
        }

        /// <summary>
        /// Runs once per new game: it stops its own timer at the end, after clearing history,
        /// unblocking the board, starting the first turn and showing the turn label and countdown.
        /// </summary>
        private void dt_Tick(object sender, EventArgs e)
        {
            newGameBool = false;
            historyMoves.Items.Clear();
            board.ComputerPaused = false;
            curtainLock(false);
            board.choosePlayer();

            if (Board.WhichPlayer == PlayerColor.White)
            {
                currentPlayer.Content = "Białe";
            }
            else
            {
                currentPlayer.Content = "Czarne";
            }

            setBubbleText();
            bubble2.Opacity = 1;
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
        }

        // otworzenie okna ustawien
        private void options_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            // Stops the board's player before the modal settings dialog opens with the current
            // values; this handler does not restart the player afterwards.
            board.stopPlayer();
            bubble2.Opacity = 0;

            Settings settingsWindow = new Settings(Board.InitialWhichPlayer, Board.InitialWhitePlayer, Board.InitialBlackPlayer, Board.BoardWidth, Board.BoardHeight, Board.InitialPlayersPositions, Board.Depth, Board.InitialWhichAlphaBeta);
            settingsWindow.ShowDialog();
        }

        // otwieranie okna pomocy
        private void help_MouseUp(Object sender, MouseButtonEventArgs e)
        {
            Help helpWindow = new Help();
            helpWindow.ShowDialog();
        }
        // ustawienie SelectedIndex na -1, aby żaden element nie był zaznaczony w listView
        private void historyMoves_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection is cleared immediately, so the move list is display only.
            historyMoves.SelectedIndex = -1;
        }

        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            ((UIElement)sender).BitmapEffect = glowEffect;
        }

        private void button_MouseLeave(object sender, MouseEventArgs e)
        {
            ((UIElement)sender).BitmapEffect = null;
        }
        #endregion

        #region metody zwiazane z animacja obszaru zawierajacego przyciski w gornym panelu.  
        private void menuBar_FadeIn()
        {
            // Animates opacity to 1 over 200 ms, starting from whatever opacity the menu has now,
            // so it also works partway through a fade-out.
            DoubleAnimation da = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            da.BeginTime = new TimeSpan(0, 0, 0, 0, 0);

            Storyboard sb = new Storyboard();
            sb.Children.Add(da);
            Storyboard.SetTargetName(da, menuBar.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
            sb.Begin(menuBar);
        }

        private void bubble_FadeInAndOut()
        {
            // One storyboard fades the bubble in over 200 ms, then starts a 200 ms fade-out at 2
            // seconds, so the bubble is shown for about two seconds.
            DoubleAnimation da0 = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            da0.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            DoubleAnimation da1 = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            da1.BeginTime = new TimeSpan(0, 0, 0, 2, 0);


            Storyboard sb = new Storyboard();
            sb.Children.Add(da0);
            sb.Children.Add(da1);
            Storyboard.SetTargetName(da0, bubble.Name);
            Storyboard.SetTargetProperty(da0, new PropertyPath(UIElement.OpacityProperty));
            Storyboard.SetTargetName(da1, bubble.Name);
            Storyboard.SetTargetProperty(da1, new PropertyPath(UIElement.OpacityProperty));
            sb.Begin(bubble);
        }

        private void menuBar_MouseEnter(object sender, MouseEventArgs e)
        {
            menuBar_FadeIn();
        }

        private void menuBar_MouseLeave(object sender, MouseEventArgs e)
        {
            // Mirror of menuBar_FadeIn: opacity goes to 0 over 200 ms.
            DoubleAnimation da = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            da.BeginTime = new TimeSpan(0, 0, 0, 0, 0);

            Storyboard sb = new Storyboard();
            sb.Children.Add(da);
            Storyboard.SetTargetName(da, menuBar.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
            sb.Begin(menuBar);
        }
        #endregion

        #region warCry
        /// <summary>
        /// One index covers both arrays: values below capturing_avatars.Length pick a capturing
        /// avatar, and larger values are shifted down into passing_avatars. For example, with 3
        /// capturing avatars, which = 4 picks passing_avatars[1]. Entries are appended directly to
        /// the pack path, so each must supply its own leading separator.
        /// </summary>
        private void getNewAvatar(int which)
        {
            // ustawianie odpowiedniego obrazu awataru
            string path = "pack://application:,,,/Images/Avatars";

            BitmapImage im = new BitmapImage();
            im.BeginInit();

            if (which < WarCries.capturing_avatars.Length)
            {
                im.UriSource = new Uri(path + WarCries.capturing_avatars[which]);
            }
            else
            {
                im.UriSource = new Uri(path + WarCries.passing_avatars[which - WarCries.capturing_avatars.Length]);
            }

            // Decoding at 48 pixels wide keeps the avatar bitmap small, whatever size the source
            // image is.
            im.DecodePixelWidth = 48;
            im.EndInit();
            avatar.Source = im;
        }

        private void setWarCry()
        {
            // Remarks appear only when currentPlayerType reports a computer; otherwise the
            // previous remark stays unchanged.
            if (board.currentPlayerType() == PlayerType.Computer)
            {
                bool capturing = board.capturedPiece();

                // losowy wybór wypowiedzi z tablicy
                Random r = new Random();

                if (capturing)
                {
                    // The same random index picks both the text and the avatar, so each remark
                    // array is paired entry for entry with its avatar array.
                    int id = r.Next(0, WarCries.capturing.Length);
                    tips.Content = WarCries.capturing[id];
                    getNewAvatar(id);
                    return;
                }
                int pass = r.Next(0, WarCries.passing.Length);
                tips.Content = WarCries.passing[pass];
                // Passing avatars are addressed after the capturing ones, matching the offset that
                // getNewAvatar subtracts.
                getNewAvatar(pass + WarCries.capturing_avatars.Length);
            }
        }
        #endregion

    }
}
