/*
 * Represents one board cell: a WPF Rectangle that draws the cell, the Piece standing on it, its
 * screen and table coordinates, and short storyboard animations. The hover fade runs only while
 * the flag set by indicatePossibleMove is on; returnToNormalState clears it. A mouse-up colours
 * the stroke and raises SquareClicked. ToSquare and ToSquareNonGraphic build copies holding a
 * cloned Piece, which the caller can change without affecting this cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace NotChessGame
{
    public class Square
    {
        #region Private variables
        private Rectangle field;
        private IntPoint position, tablePosition;
        /// <summary>
        /// Duration in milliseconds of every animation on this square.
        /// </summary>
        private const int speedOfAnimation = 200;
        private Brush brush;
        private Piece piece;
        private bool indicatingPossibleMove;
        #endregion
        #region Constructor and simple properties
        public Square(Brush _brush)
        {
            indicatingPossibleMove = false;
            brush = _brush;
            field = new Rectangle();
            field.Width = Size;
            field.Height = Size;
            field.Fill = brush;
            field.Stroke = Brushes.DarkGray;
            // The stroke starts at zero width, so its colour shows only after indicatePossibleMove
            // animates the width.
            field.StrokeThickness = 0;
            field.Name = "Field";
            // Each rectangle gets its own name scope with itself registered as Field. This lets
            // every square reuse the same name, and Storyboard.SetTargetName finds it when
            // Begin(field) is called.
            NameScope.SetNameScope(field, new NameScope());  
            field.RegisterName(field.Name, field); 
            field.MouseEnter += new System.Windows.Input.MouseEventHandler(field_MouseEnter);
            field.MouseLeave += new System.Windows.Input.MouseEventHandler(field_MouseLeave);
            field.MouseUp += new MouseButtonEventHandler(field_MouseUp);
        }
        public event EventHandler SquareClicked;
        /// <summary>
        /// Read when a Square is constructed, so changing it later affects only squares built
        /// afterwards.
        /// </summary>
        public static short Size = 50;
        #endregion
        #region Public properties
        public Rectangle Field
        {
            get { return field; }
        }
        public Piece Piece
        {
            get
            {
                return piece;
            }
            set
            {
                piece = value;
            }
        }
        public IntPoint Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
        public IntPoint TablePosition
        {
            get
            {
                return tablePosition;
            }
            set
            {
                tablePosition = value;
            }
        }
        public bool IndicatingPossibleMove
        {
            get { return indicatingPossibleMove; }
        }
        #endregion
        #region Actions/Anmations
        /// <summary>
        /// calls animation when this square is entered wirh mouse to highlight this field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void field_MouseEnter(object sender, MouseEventArgs e)
        {
            mouseEntered();
        }
        /// <summary>
        /// event which animates that the field is unfocused (only if the field shows that it is possible move - namely possibleMove is true)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void field_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseLeft();
        }
        /// <summary>
        /// highlighs the field, that something is chosen on this field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void field_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The green stroke is visible only while the stroke width is above zero, as it is
            // after indicatePossibleMove.
            field.Stroke = Brushes.Green;
            if (SquareClicked != null)
                SquareClicked(this, new EventArgs());
        }
        /// <summary>
        /// makes animation when mouse is entered on field
        /// </summary>
        public void mouseEntered()
        {
            if (indicatingPossibleMove)//for this, it should be in range of possible moves
            {
                // Fades the opacity to 0.5 over speedOfAnimation milliseconds; mouseLeft fades it
                // back to 1.
                DoubleAnimation visibilityAnimation = new DoubleAnimation(0.5, new Duration(new TimeSpan(0, 0, 0, 0, speedOfAnimation)));
                Storyboard storyBoardField = new Storyboard();
                storyBoardField.Children.Add(visibilityAnimation);
                Storyboard.SetTargetName(visibilityAnimation, field.Name);
                Storyboard.SetTargetProperty(visibilityAnimation, new PropertyPath(UIElement.OpacityProperty));
                storyBoardField.Begin(field);
            }
        }
        /// <summary>
        /// makes animation when mouse is left from this field
        /// </summary>
        public void mouseLeft()
        {
            if (indicatingPossibleMove)//for this it should be in range of possible moves
            {
                DoubleAnimation visibilityAnimation = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, speedOfAnimation)));
                Storyboard storyBoardField = new Storyboard();
                storyBoardField.Children.Add(visibilityAnimation);
                Storyboard.SetTargetName(visibilityAnimation, field.Name);
                Storyboard.SetTargetProperty(visibilityAnimation, new PropertyPath(UIElement.OpacityProperty));
                storyBoardField.Begin(field);
            }
        }
        /// <summary>
        /// indicates in animation that this field shows a possible move
        /// </summary>
        public void indicatePossibleMove(int delay)
        {
            // Turns back a green stroke left by an earlier click before the stroke width grows.
            field.Stroke = Brushes.DarkGray;
            indicatingPossibleMove = true;
            DoubleAnimation widthAnimation = new DoubleAnimation(8, new Duration(new TimeSpan(0, 0, 0, 0, speedOfAnimation)));
            // The start is staggered by delay × 70 ms, so squares given increasing delays light up
            // one after another. For example, delay 3 starts after 210 ms and reaches width 8 at
            // 410 ms.
            widthAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, delay * 70);
            Storyboard storyBoardField = new Storyboard();
            storyBoardField.Children.Add(widthAnimation);
            Storyboard.SetTargetName(widthAnimation, field.Name);
            Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(Rectangle.StrokeThicknessProperty));
            storyBoardField.Begin(field);
        }
        /// <summary>
        /// returns to the normal state, in animation, that this field doesn't indicate possibelMove anymore
        /// </summary>
        public void returnToNormalState()
        {
            // The flag is cleared first, so the hover fades stop at once while the stroke shrinks
            // back to zero.
            indicatingPossibleMove = false;
            DoubleAnimation widthAnimation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, speedOfAnimation)));
            Storyboard storyBoardField = new Storyboard();
            storyBoardField.Children.Add(widthAnimation);
            Storyboard.SetTargetName(widthAnimation, field.Name);
            Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(Rectangle.StrokeThicknessProperty));
            storyBoardField.Begin(field);
        }
        public void showPossibleMoves()
        {
        }
        public SquareNonGraphic ToSquareNonGraphic()
        {
            // Only tablePosition and a cloned piece are copied; the screen position and the
            // rectangle are not.
            SquareNonGraphic sq=new SquareNonGraphic(tablePosition);
            if (piece != null)
            {
                sq.Piece = (Piece)piece.Clone();
            }
            else
            {
                sq.Piece = null;
            }
            return sq;
        }
        public Square ToSquare()
        {
            // new Square builds a fresh Rectangle with its own handlers. The copy keeps the brush
            // and tablePosition, but Position is not copied.
            Square sq = new Square(brush);
            sq.tablePosition = tablePosition;
            if (piece != null)
            {
                sq.Piece = (Piece)piece.Clone();
            }
            else
            {
                sq.Piece = null;
            }
            return sq;
        }
        #endregion
    }
}
