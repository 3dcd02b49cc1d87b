/*
 * Wraps a piece of a given type and player together with the WPF Image that draws it on a Canvas,
 * and relays the image's mouse events as Piece events. A move call slides the image to a new
 * canvas point, then chains storyboards: fade out, swap the type between Knight and Soldier and
 * reload the picture, fade back in, and finally raise PieceStopes. Every opacity animation reuses
 * the single storyboard field, and the destroyed flag cuts the chain short. destroy and resurrect
 * fade the piece out and back in and detach or reattach its mouse handlers; destroy then removes
 * the image from a parent Canvas.
 */
using NotChessGame;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace NotChessGame
{
    //Klasa reprezentuje obiekt nie-graficzny pionek
    public class Piece : System.ICloneable
    {
        #region zmienne_prywatne

        private Image pieceImage; //graficzny element sam pionek
        private BitmapImage bitmapImage;
        private PieceType pieceType;  //typ pionka
        private PlayerColor whichPlayer; //Ktorego Gracza jest pionek?
        /// <summary>
        /// imageWidth is 35 only in the constructor that builds an image; imageHeight is then read
        /// from the decoded bitmap.
        /// </summary>
        private int imageWidth, imageHeight; //Szerokosc obrazka pionka
        /// <summary>
        /// Changed only through the Selected property and deselectPiece; selectPiece leaves it as
        /// it is.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Set by destroy and cleared by resurrect; while set, the post-move fade and type-swap
        /// chain stops and PieceStopes is not raised.
        /// </summary>
        private bool destroyed;

        private IntPoint tablePosition; //Pozycja pionka na planszy ( kolumna, wiersz )
        private IntPoint position; //Pozycja pionka na komponencie Canvas
        /// <summary>
        /// One field for every storyboard; each animation method replaces it with a new instance.
        /// </summary>
        private Storyboard storyboard; //Storyboard uzywany do animacji
        /// <summary>
        /// Clocks created by move for the X and Y slides; both have the same duration, and only
        /// acX's Completed starts the chain.
        /// </summary>
        private AnimationClock acX, acY;
        #endregion

        #region zdarzenia
        // Handler do zdarzenia - Piece Clicked
        public event EventHandler PieceClicked;
        /// <summary>
        /// These relay the image's mouse events with the Piece, not the Image, as sender.
        /// </summary>
        public event EventHandler MouseEnteredPiece;
        public event EventHandler MouseLeftFromPiece;
        public event EventHandler PieceMoves;
        public event EventHandler PieceStopes;

        #endregion

        #region konstruktory
        //Konstruktor bez elementu graficznego
        public Piece(PlayerColor _whichPlayer, PieceType _pieceType)
        {
            // Builds no Image and leaves imageWidth and imageHeight at 0; Clone uses this form, so
            // a clone has no image for the graphic methods to work on.
            selected = false;
            destroyed = false;
            pieceType = _pieceType;
            whichPlayer = _whichPlayer;
        }

        //Konstruktor inicjowany typem pionka oraz graczem, tworzy obrazek
        public Piece(PieceType _pieceType, PlayerColor _whichPlayer)
        {
            selected = false;
            destroyed = false;
            // Must be set before createImage, which decodes the bitmap at this width.
            imageWidth = 35;
            pieceType = _pieceType;
            whichPlayer = _whichPlayer;
            pieceImage = new Image();
            createImage();
            pieceImage.MouseEnter += new System.Windows.Input.MouseEventHandler(pieceImage_MouseEnter);
            pieceImage.MouseLeave += new System.Windows.Input.MouseEventHandler(pieceImage_MouseLeave);
            pieceImage.MouseUp += new System.Windows.Input.MouseButtonEventHandler(pieceImage_MouseUp);
            pieceImage.Name = "PieceImage";
            // RegisterName needs a NameScope; giving each image its own scope lets every piece
            // register the same name, which the storyboards begun on the image use to find their
            // target.
            NameScope.SetNameScope(pieceImage, new NameScope());
            pieceImage.RegisterName(pieceImage.Name, pieceImage);
        }

        #endregion

        #region metody_dostepu

        //Zwraca pionek graficzny
        public Image PieceImage
        {
            get { return pieceImage; }
        }

        //Typ pionka
        public PieceType PieceType
        {
            get { return pieceType; }
            set { pieceType = value; }
        }

        //Ktorego gracza jest pionek?
        public PlayerColor WhichPlayer
        {
            get { return whichPlayer; }
        }

        //Szerokosc pionka
        public int ImageWidth
        {
            get { return imageWidth; }
        }

        //Wyskokosc pionka
        public int ImageHeight
        {
            get { return imageHeight; }
        }

        //Pozycja pionka na planszy szachownicy
        public IntPoint TablePosition
        {
            get { return tablePosition; }
            set { tablePosition = value; }
        }

        //Pozycja pionka na komponencie Canvas
        public IntPoint Position
        {
            get { return position; }
            set { position = value; }
        }


        //Czy pionek zostal wybrany?
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }


        #endregion

        #region Event_handlers

        /// <summary>
        /// Runs when the X slide ends; the handler detaches itself so this clock starts the chain
        /// once.
        /// </summary>
        private void acX_Completed(object sender, EventArgs e)
        {
            //Po animacji ustaw zmienna pozycja
            animateBeforeChange();
            acX.Completed -= this.acX_Completed;
        }

        /// <summary>
        /// With the image fully transparent, swap the type and picture, pin the image at its new
        /// point, then fade back in.
        /// </summary>
        private void beforeChange_Completed(object sender, EventArgs e)
        {
            //Po animacji zmien pionek na inny oraz ustaw nowa pozycje
            changeType();
            setPosition();
            animateAfterChange();

            storyboard.Completed -= this.beforeChange_Completed;
        }

        private void afterChange_Completed(object sender, EventArgs e)
        {
            // destroy may run during the fade-in; this check keeps a destroyed piece from
            // reporting that it stopped.
            if (PieceStopes != null && !destroyed)
                PieceStopes(this, new EventArgs());
            storyboard.Completed -= this.afterChange_Completed;
        }

        /// <summary>
        /// Runs after destroy's fade; the image is taken out of its parent only when that parent is
        /// a Canvas.
        /// </summary>
        private void destroy_Completed(object sender, EventArgs e)
        {
            this.pieceImage.BitmapEffect = null;
            Canvas c = this.pieceImage.Parent as Canvas;
            if(c != null)
                c.Children.Remove(this.pieceImage);
        }

        private void ressurect_Completed(object sender, EventArgs e)
        {
            this.pieceImage.BitmapEffect = null;
        }

        private void pieceImage_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (PieceClicked != null)
                PieceClicked(this, new EventArgs());
        }

        private void pieceImage_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (MouseEnteredPiece != null)
                MouseEnteredPiece(this, new EventArgs());
        }

        private void pieceImage_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (MouseLeftFromPiece != null)
                MouseLeftFromPiece(this, new EventArgs());
        }
        #endregion

        #region metody_prywatne

        //Ustawia odpowiednia grafike dla pionka
        private void createImage()
        {
            string path = "pack://application:,,,/";
            bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            // Black pieces use the images with 2 in their names, and Soldier uses the rook
            // pictures; only Knight and Soldier set a source.
            switch (pieceType)
            {
                case PieceType.Knight:
                    if (whichPlayer == PlayerColor.Black)
                    {
                        bitmapImage.UriSource = new Uri(path + "Images/Pieces/knight2.gif");
                    }
                    else
                    {
                        bitmapImage.UriSource = new Uri(path + "Images/Pieces/knight.gif");
                    }
                    break;
                case PieceType.Soldier:
                    if (whichPlayer == PlayerColor.Black)
                    {
                        bitmapImage.UriSource = new Uri(path + "Images/Pieces/rook2.gif");
                    }
                    else
                    {
                        bitmapImage.UriSource = new Uri(path + "Images/Pieces/rook.gif");
                    }
                    break;
            }
            // Only the width is fixed, so the decoder keeps the picture's aspect ratio for the
            // height.
            bitmapImage.DecodePixelWidth = imageWidth;
            bitmapImage.EndInit();
            pieceImage.Source = bitmapImage;
            // Truncated to int; used with imageWidth to offset the image from its anchor point.
            imageHeight = (int)bitmapImage.Height;
        }

        //Zmienia typ pionka i ustawia nowa grafike
        private void changeType()
        {
            // Toggles the type: a Knight becomes a Soldier, anything else becomes a Knight, and
            // the picture is reloaded to match.
            if (pieceType == PieceType.Knight)
            {
                pieceType = PieceType.Soldier;
            }
            else
            {
                pieceType = PieceType.Knight;
            }
            createImage();
        }

        private void animateBeforeChange()
        {
            // A piece destroyed during its slide skips the fade, the type swap and PieceStopes.
            if (destroyed)
                return;
            DoubleAnimation da = new DoubleAnimation(0.0, new Duration(new TimeSpan(0, 0, 0, 0, 150)));
            storyboard = new Storyboard();
            storyboard.Children.Add(da);
            Storyboard.SetTargetName(da, pieceImage.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Image.OpacityProperty));
            storyboard.Completed += new EventHandler(beforeChange_Completed);
            storyboard.Begin(pieceImage);
        }

        private void animateAfterChange()
        {
            if (destroyed)
                return;
            DoubleAnimation da = new DoubleAnimation(1.0, new Duration(new TimeSpan(0, 0, 0, 0, 150)));
            storyboard = new Storyboard();
            storyboard.Children.Add(da);
            Storyboard.SetTargetName(da, pieceImage.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Image.OpacityProperty));
            storyboard.Completed += new EventHandler(afterChange_Completed);
            storyboard.Begin(pieceImage);
        }

        //Ustawia nowa pozycje pionka
        private void setPosition()
        {
            // Places the image so the anchor sits half a width right of its left edge and three
            // quarters of its height below its top: with width 35 and height 40, the offsets are X
            // - 17 and Y - 30 (integer division). This replaces the animated TransformGroup set by
            // move.
            TranslateTransform tt = new TranslateTransform(position.X - imageWidth / 2, position.Y - (imageHeight / 4) * 3);
            pieceImage.RenderTransform = tt;
        }
        #endregion

        #region metody_publiczne

        /// <summary>
        /// Encodes type and owner as a byte: white soldier 1, white knight 2, black soldier 3,
        /// black knight 4, and 255 for any other type.
        /// </summary>
        public byte getPieceNumber()
        {
            if (this.pieceType == PieceType.Soldier)
            {
                if (this.whichPlayer == PlayerColor.White)
                    return 1;
                else
                    return 3;
            }

            if (this.pieceType == PieceType.Knight)
            {
                if (this.whichPlayer == PlayerColor.White)
                    return 2;
                else
                    return 4;
            }

            return 255;
        }
        //Pionek wybrany przez mysz
        public void mouseEntered()
        {
            // Fades to half opacity over 250 ms; mouseLeft fades back to full. Neither checks
            // destroyed.
            DoubleAnimation da = new DoubleAnimation(0.5, new Duration(new TimeSpan(0, 0, 0, 0, 250)));

            storyboard = new Storyboard();
            storyboard.Children.Add(da); //Animujemy opacity
            Storyboard.SetTargetName(da, this.pieceImage.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Image.OpacityProperty));

            storyboard.Begin(this.pieceImage);
        }

        public void mouseLeft()
        {
            DoubleAnimation da = new DoubleAnimation(1.0, new Duration(new TimeSpan(0, 0, 0, 0, 250)));

            storyboard = new Storyboard();
            storyboard.Children.Add(da); //Animujemy opacity
            Storyboard.SetTargetName(da, this.pieceImage.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Image.OpacityProperty));

            storyboard.Begin(this.pieceImage);
        }

        //Pionek wybrany przez gracza
        public void selectPiece()
        {
            // Light blue glow of size 10; the selected flag is left to the caller through
            // Selected.
            System.Windows.Media.Effects.OuterGlowBitmapEffect effect = new OuterGlowBitmapEffect();

            effect.GlowColor = System.Windows.Media.Color.FromRgb(170,212,255);
            effect.GlowSize = 10;
            pieceImage.BitmapEffect = effect;
            pieceImage.Opacity = 1.0;
        }

        public void deselectPiece()
        {
            this.selected = false;
            pieceImage.BitmapEffect = null;

            // Sets 0.7 only while the pointer is still over the image; otherwise opacity is left
            // unchanged.
            if (this.pieceImage.IsMouseOver)
            {
                this.pieceImage.Opacity = 0.7;
            }
        }

        public void destroy()
        {
            Board.howManyMovesAfterKill = 0; //koniec Board.suddenDeath ruchów od ostatniego bicia
            // Stops the post-move chain and PieceStopes for this piece.
            this.destroyed = true;
            System.Windows.Media.Effects.OuterGlowBitmapEffect effect = new OuterGlowBitmapEffect();
            effect.GlowColor = System.Windows.Media.Colors.Red;
            effect.GlowSize = 5;
            pieceImage.BitmapEffect = effect;

            // Detached so a piece being removed no longer reacts to the mouse; resurrect
            // reattaches them.
            this.pieceImage.MouseLeave -= this.pieceImage_MouseLeave;
            this.pieceImage.MouseEnter -= this.pieceImage_MouseEnter;
            this.pieceImage.MouseUp -= this.pieceImage_MouseUp;


            DoubleAnimation da = new DoubleAnimation(0.0, new Duration(new TimeSpan(0, 0, 0, 0, 150)));
            // The red glow shows for 200 ms before the 150 ms fade to transparent;
            // destroy_Completed then removes the image.
            da.BeginTime = new TimeSpan(0, 0, 0, 0, 200);
            storyboard = new Storyboard();
            storyboard.Children.Add(da);
            Storyboard.SetTargetName(da, pieceImage.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Image.OpacityProperty));
            storyboard.Completed += destroy_Completed;
            storyboard.Begin(pieceImage);

        }

        public void resurrect()
        {
            // Pairs with destroy: the image is not put back on any Canvas here, and the three
            // handlers are added again, so on a piece that was not destroyed they would be
            // attached twice.
            this.pieceImage.Margin = new Thickness(0, 0, 0, 0);
            this.destroyed = false;
            System.Windows.Media.Effects.OuterGlowBitmapEffect effect = new OuterGlowBitmapEffect();
            effect.GlowColor = System.Windows.Media.Colors.LightYellow;
            effect.GlowSize = 5;
            pieceImage.BitmapEffect = effect;
            this.pieceImage.MouseLeave += new System.Windows.Input.MouseEventHandler(pieceImage_MouseLeave);
            this.pieceImage.MouseEnter += new System.Windows.Input.MouseEventHandler(pieceImage_MouseEnter);
            this.pieceImage.MouseUp += new System.Windows.Input.MouseButtonEventHandler(pieceImage_MouseUp);
            DoubleAnimation da = new DoubleAnimation(1.0, new Duration(new TimeSpan(0, 0, 0, 0, 250)));
            // Waits 400 ms, then fades in over 250 ms; ressurect_Completed removes the yellow
            // glow.
            da.BeginTime = new TimeSpan(0, 0, 0, 0, 400);
            storyboard = new Storyboard();
            storyboard.Children.Add(da);
            Storyboard.SetTargetName(da, pieceImage.Name);
            Storyboard.SetTargetProperty(da, new PropertyPath(Image.OpacityProperty));
            storyboard.Completed += ressurect_Completed;
            storyboard.Begin(pieceImage);
        }

        //animacja pokazujaca ruch pionka 
        public void move(IntPoint _tablePosition, IntPoint destination, bool animate)
        {
            // PieceMoves is raised before anything changes, while TablePosition still holds the
            // old square.
            if (PieceMoves != null)
                PieceMoves(this, new EventArgs());
            this.tablePosition = _tablePosition;
            TransformGroup tg = new TransformGroup();
            // The slide starts from the current anchor with the same offsets that setPosition
            // uses.
            TranslateTransform translateX = new TranslateTransform(position.X - this.imageWidth/2, 0);
            TranslateTransform translateY = new TranslateTransform(0, position.Y - (imageHeight/4)*3);
            tg.Children.Add(translateX);
            tg.Children.Add(translateY);

            // A new IntPoint, so later changes to the caller's destination object do not move this
            // piece.
            IntPoint endPoint = new IntPoint(destination.X, destination.Y);
            // 800 ms when animate is true, 100 ms otherwise; acceleration and deceleration of 0.5
            // each make the speed rise over the first half and fall over the second.
            DoubleAnimation da = new DoubleAnimation(endPoint.X - this.imageWidth / 2 , new Duration(new TimeSpan(0, 0, 0, 0, animate? 800 : 100)));
            DoubleAnimation da2 = new DoubleAnimation(endPoint.Y - (imageHeight / 4 ) * 3, new Duration(new TimeSpan(0, 0, 0, 0, animate ? 800 : 100)));
            da.AccelerationRatio = 0.5;
            da2.AccelerationRatio = 0.5;

            da.DecelerationRatio = 0.5;
            da2.DecelerationRatio = 0.5;

            acX = da.CreateClock();
            acY = da2.CreateClock();

            translateX.ApplyAnimationClock(TranslateTransform.XProperty, acX);
            translateY.ApplyAnimationClock(TranslateTransform.YProperty, acY);

            pieceImage.RenderTransform = tg;
            // position becomes the destination at once, before the slide finishes, so setPosition
            // later in the chain pins the image there.
            position = endPoint;
            // Starts the fade-out, type-swap and fade-in chain when the X slide ends.
            acX.Completed += acX_Completed;
        }

        public object Clone()
        {
            // Uses the imageless constructor; tablePosition and position are shared IntPoint
            // references, so changing X or Y through one piece changes the other until move
            // replaces them. selected is not copied.
            Piece p = new Piece(whichPlayer, pieceType);
            p.tablePosition = this.tablePosition;
            p.position = this.position;            
            return p;
        }
        #endregion
    }
}
