/*
 * Lets the user pick who moves first, which side is human or computer, the board size, the search
 * depth and the alpha-beta variant, and shows the starting pieces on a small board before a game.
 * The chosen values live in static fields, so they outlast this window and are overwritten by each
 * new constructor call. Each arrow handler changes one value within its limits and then calls
 * showSettings to refresh the labels. Size changes also go through updateBoard, which rebuilds the
 * small grid and asks Board.parent for a new starting layout. start_Click copies everything into
 * Board's static members, builds and shows the parent BoardView, and closes this window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace NotChessGame
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        #region Fields
	
        //Game settings
        private static PlayerColor whichPlayer;
        private static PlayerType whitePlayer;
        private static PlayerType blackPlayer;
        private static Int32 depth;
        private static Int32 boardWidth;
        private static Int32 boardHeight;
        private static AlphaBetaType whichAlphaBeta;
        
        //Fields used in setting player positions
        private MiniField[,] miniFieldsTable;
        /// <summary>
        /// One effect object is shared by every hovered button; button_MouseLeave removes it from
        /// the element rather than changing it.
        /// </summary>
        private OuterGlowBitmapEffect glowEffect;
        /// <summary>
        /// Indexed [column, row]. The constructor stores the caller's array itself, not a copy, so
        /// clear_Click zeroes entries the caller also sees until updateBoard swaps in a different
        /// array.
        /// </summary>
        public static Int32[,] PlayersPositions;

	    #endregion

        public Settings(PlayerColor _whichPlayer, PlayerType _whitePlayer, PlayerType _blackPlayer, Int32 _boardWidth, Int32 _boardHeight, Int32[,] _playersPositions, Int32 _depth, AlphaBetaType _whichAlphaBeta)
        {
            InitializeComponent();

            glowEffect = new OuterGlowBitmapEffect();
            glowEffect.GlowColor = Color.FromArgb(255, 120, 120, 255);
            glowEffect.GlowSize = 4.0;

            Board.Instance.resetGame();
            
            whichPlayer = _whichPlayer;
            whitePlayer = _whitePlayer;
            blackPlayer = _blackPlayer;

            boardWidth = _boardWidth;
            boardHeight = _boardHeight;

            depth = _depth;
            whichAlphaBeta = _whichAlphaBeta;

            PlayersPositions = _playersPositions;

            // createMiniField must run first, because getInitialPlayersPositions writes into the
            // table it allocates.
            createMiniField();
            getInitialPlayersPositions();

            showSettings();
        }

        #region Methods

        /// <summary>
        /// Copies each position code into its MiniField and has it pick its picture;
        /// PlayersPositions must be at least boardWidth by boardHeight or the indexing throws.
        /// </summary>
        private void getInitialPlayersPositions()
        {
            //chess figures
            for (Byte i = 0; i < boardWidth; i++)
            {
                for (Int32 j = 0; j < boardHeight; j++)
                {
                    miniFieldsTable[i, j].WhichImage = PlayersPositions[i, j];
                    miniFieldsTable[i, j].chooseImage();
                }
            }
            
        }
        
        private void createMiniField()
        {
            // Old squares are removed first so that a resize does not leave stale images on the
            // canvas.
            boardCanvas.Children.Clear();

            miniFieldsTable = new MiniField[boardWidth, boardHeight];
            for (Byte i = 0; i < boardWidth; i++)
            {
                for (Byte j = 0; j < boardHeight; j++)
                {
                    MiniField tmpMiniField;
                    // Alternates colours like a chessboard: (0,0) and (1,1) are wheat, while (1,0)
                    // and (0,1) are brown.
                    if ((i + j) % 2 == 0)
                    {
                        tmpMiniField = new MiniField(Brushes.Wheat);
                    }
                    else
                    {
                        tmpMiniField = new MiniField(Brushes.Brown);
                    }
                    miniFieldsTable[i, j] = tmpMiniField;
                    // Each square is placed by its left and top margin, one pixel apart from its
                    // neighbour: if Size were 40, the square at column 2, row 1 would sit at left
                    // 82, top 41.
                    tmpMiniField.Image.Margin = new Thickness(i * tmpMiniField.Size + i, j * tmpMiniField.Size + j, 0, 0);

                    tmpMiniField.TablePosition = new IntPoint(i, j);

                    boardCanvas.Children.Add(tmpMiniField.Image);
                }
            }
            
        }

        /// <summary>
        /// Rewrites every label from the static fields, so any handler can call it after a change;
        /// enum values other than the two handled ones show a fallback text.
        /// </summary>
        private void showSettings()
        {
            //settings
            if (whichPlayer == PlayerColor.White)
            {
                whichPlayerLabel.Content = "białe";
            }
            else if (whichPlayer == PlayerColor.Black)
            {
                whichPlayerLabel.Content = "czarne";
            }
            else
            {
                whichPlayerLabel.Content = "niezdefiniowane";
            }
            if (whitePlayer == PlayerType.Human)
            {
                whitePlayerLabel.Content = "człowiek";
            }
            else if (whitePlayer == PlayerType.Computer)
            {
                whitePlayerLabel.Content = "komputer";
            }
            else
            {
                whitePlayerLabel.Content = "niezdefiniowany";
            }
            if (blackPlayer == PlayerType.Human)
            {
                blackPlayerLabel.Content = "człowiek";
            }
            else if (blackPlayer == PlayerType.Computer)
            {
                blackPlayerLabel.Content = "komputer";
            }
            else
            {
                blackPlayerLabel.Content = "niezdefiniowany";
            }
            // The alpha-beta label shows the enum member's name as it stands.
            whichAlphaBetaLabel.Content = whichAlphaBeta.ToString();
            
            depthLabel.Content = depth.ToString();
            boardWidthLabel.Content = boardWidth.ToString();
            boardHeightLabel.Content = boardHeight.ToString();
            
        }

        /// <summary>
        /// Rebuilds the grid for the current size and assigns that size to Board before calling
        /// setInitialPlayersPositions. It then replaces PlayersPositions with the returned array,
        /// which discards any cleared or edited layout.
        /// </summary>
        private void updateBoard()
        {
            createMiniField();

            Board.BoardWidth = boardWidth;
            Board.BoardHeight = boardHeight;

            // getInitialPlayersPositions indexes the returned array up to the new width and
            // height, so it must be at least that large.
            PlayersPositions = Board.parent.setInitialPlayersPositions();

            getInitialPlayersPositions();
        }

        #endregion


        #region Behavior

        /// <summary>
        /// Stores the chosen settings in Board's static members before setInitialValues and
        /// createBoard run. Board width and height are not assigned here; only updateBoard assigns
        /// them.
        /// </summary>
        private void start_Click(object sender, RoutedEventArgs e)
        {
            Board.InitialWhichPlayer = whichPlayer;
            Board.InitialWhitePlayer = whitePlayer;
            Board.InitialBlackPlayer = blackPlayer;
            Board.InitialPlayersPositions = PlayersPositions;
            Board.Depth = depth;
            Board.InitialWhichAlphaBeta = whichAlphaBeta;

            Board.setInitialValues();

            BoardView myParent = Board.parent;
            myParent.createBoard();
            myParent.Show();

            this.Close();
        }

        private void button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((UIElement)sender).BitmapEffect = glowEffect;
        }

        private void button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((UIElement)sender).BitmapEffect = null;
        }

        /// <summary>
        /// Any value other than Black, including one with no label of its own, becomes Black.
        /// </summary>
        private void whichPlayerArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (whichPlayer == PlayerColor.Black)
            {
                whichPlayer = PlayerColor.White;
            }
            else
            {
                whichPlayer = PlayerColor.Black;
            }
            showSettings();
        }

        /// <summary>
        /// Switches between Human and Computer; any other value becomes Human.
        /// </summary>
        private void whitePlayerTypeArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (whitePlayer == PlayerType.Human)
            {
                whitePlayer = PlayerType.Computer;
            }
            else
            {
                whitePlayer = PlayerType.Human;
            }
            showSettings();
        }

        private void blackPlayerTypeArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (blackPlayer == PlayerType.Human)
            {
                blackPlayer = PlayerType.Computer;
            }
            else
            {
                blackPlayer = PlayerType.Human;
            }
            showSettings();
        }

        /// <summary>
        /// Width stays between 6 and 8. updateBoard runs even at a limit, so every click replaces
        /// the layout with a fresh one from setInitialPlayersPositions.
        /// </summary>
        private void boardWidthLeftArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (boardWidth > 6)
            {
                boardWidth--;
            }
            updateBoard();
            showSettings();

        }

        private void boardWidthRightArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (boardWidth < 8)
            {
                boardWidth++;
            }
            updateBoard();
            showSettings();
        }

        /// <summary>
        /// Height follows the same 6 to 8 limits and the same unconditional rebuild as the width
        /// arrows.
        /// </summary>
        private void boardHeightLeftArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (boardHeight > 6)
            {
                boardHeight--;
            }
            updateBoard();
            showSettings();
        }

        private void boardHeightRightArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (boardHeight < 8)
            {
                boardHeight++;
            }
            updateBoard();
            showSettings();
        }

        /// <summary>
        /// Depth stays between 1 and 10 and does not touch the board.
        /// </summary>
        private void depthLeftArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (depth > 1)
            {
                depth--;
            }
            showSettings();
        }

        private void depthRightArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (depth < 10)
            {
                depth++;
            }
            showSettings();
        }

        private void whichAlphaBetaRightArrow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Cycles the underlying value through 0 and 1: 0 becomes 1 and 1 becomes 0.
            whichAlphaBeta = (AlphaBetaType)(((int)whichAlphaBeta + 1) % 2);
            showSettings();
        }

        #endregion

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, so presses of other buttons are
            // ignored here.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Sets every displayed square and every PlayersPositions entry to 0. Through the shared
        /// array, this also changes what the constructor's caller holds.
        /// </summary>
        private void clear_Click(object sender, RoutedEventArgs e)
        {
            foreach (MiniField miniField in miniFieldsTable)
            {
                miniField.WhichImage = 0;
                miniField.chooseImage();
            }

            for (int i = 0; i < boardWidth; i++)
            { 
                for(int j = 0; j < boardHeight; j++)
                {
                    PlayersPositions[i, j] = 0;
                }
            }
        }

        /// <summary>
        /// Restores an 8 by 8 board with a human White player, a computer Black player and White
        /// selected, leaving depth and alpha-beta type unchanged; updateBoard then builds a fresh
        /// layout for that size.
        /// </summary>
        private void default_Click(object sender, RoutedEventArgs e)
        {
            boardHeight = 8;
            boardWidth = 8;
            whitePlayer = PlayerType.Human;
            blackPlayer = PlayerType.Computer;
            whichPlayer = PlayerColor.White;
            updateBoard();
            showSettings();
        }

    }
}
