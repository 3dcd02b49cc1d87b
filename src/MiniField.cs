/*
 * One clickable cell of a small setup grid, drawn as a 35-pixel square with an optional piece
 * icon. A left click steps the cell's value up through 0 to 4 and any other button steps it down;
 * each change is written to Settings.PlayersPositions at the cell's position before the icon is
 * refreshed. The owner must set TablePosition before any click, and must call chooseImage after
 * setting WhichImage directly, because that setter does not redraw.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace NotChessGame
{
    public class MiniField
    {
        /// <summary>
        /// Mały prostokat zamalowany na kolor podany w konstruktorze.
        /// </summary>
        Rectangle rectangle;

        /// <summary>
        /// Pozycja pola w tablicy ustawien.
        /// </summary>
        IntPoint tablePosition;

        /// <summary>
        /// Wyswietla ikonke odpowiedniej figury w konkretnej komorce tablicy.
        /// </summary>
        Image pieceImage;
        BitmapImage[] bitmapImages;

        /// <summary>
        /// Wskazuje na konkretna ikonke w zestawie odpowiedniej figury.
        /// </summary>
        int whichImage;

        /// <summary>
        /// Jeden kwadrat reprezentujacy jedno pole na szachownicy.
        /// </summary>
        Canvas image;

        /// <summary>
        /// Cell edge in pixels, also returned by Size; icons are decoded 20 pixels wide.
        /// </summary>
        int size = 35;
        int imageWidth = 20;

        /// <summary>
        /// Konstruktor tworzy pole i ustawia jego tlo na kolor podany w argumencie.
        /// </summary>
        public MiniField(Brush brush)
        {
            whichImage = 0;
            image = new Canvas();
            rectangle = new Rectangle();
            rectangle.Width = size;
            rectangle.Height = size;
            rectangle.Fill = brush;
            rectangle.Stroke = Brushes.Black;
            rectangle.StrokeThickness = 1;
            image.Children.Add(rectangle);

            // Loads one bitmap per cell value from application resources. Values 1 and 3 use the
            // two rook images and 2 the knight image; 4 and 0 both get the second knight image,
            // though chooseImage never shows value 0.
            string path = "pack://application:,,,/";
            pieceImage = new Image();

            bitmapImages = new BitmapImage[5];
            for (byte i = 0; i < 5; i++)
            {
                bitmapImages[i] = new BitmapImage();
                bitmapImages[i].BeginInit();
                if (i == 1)
                    bitmapImages[i].UriSource = new Uri(path + "Images/Pieces/rook.gif");
                else if (i == 2)
                    bitmapImages[i].UriSource = new Uri(path + "Images/Pieces/knight.gif");
                else if (i == 3)
                    bitmapImages[i].UriSource = new Uri(path + "Images/Pieces/rook2.gif");
                else bitmapImages[i].UriSource = new Uri(path + "Images/Pieces/knight2.gif");
                bitmapImages[i].DecodePixelWidth = imageWidth;
                bitmapImages[i].EndInit();
            }
            // Shifts the icon 5 pixels right and 5 up within the cell.
            pieceImage.Margin = new Thickness(5, -5, 0, 0);
            image.Children.Add(pieceImage);

            // Hovering halves the whole cell's opacity, and leaving brings it back to 1.
            image.MouseEnter += new MouseEventHandler(Image_MouseEnter);
            image.MouseLeave += new MouseEventHandler(Image_MouseLeave);
            image.MouseDown += new MouseButtonEventHandler(Image_MouseDown);
        }

        public int Size
        {
            get { return size; }
        }

        public IntPoint TablePosition
        {
            set { tablePosition = value; }
        }

        public Canvas Image
        {
            get { return image; }
        }

        public int WhichImage
        {
            get { return whichImage; }
            set { whichImage = value; }
        }

        // zmien figure na polu
        void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // 0 1 2 3 4
            if (e.LeftButton == MouseButtonState.Pressed)
                whichImage = (whichImage+1) % 5;
            else whichImage = (whichImage+4) % 5;

            // The cycle wraps: a left click on 4 gives 0, and another button adds 4 mod 5, so 0
            // gives 4. The new value is stored at the cell's position before the icon changes.
            Settings.PlayersPositions[tablePosition.X, tablePosition.Y] = whichImage;
            chooseImage();
        }
        void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            Canvas clickedImage = (Canvas)sender;
            clickedImage.Opacity = 1;
        }
        void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            Canvas clickedImage = (Canvas)sender;
            clickedImage.Opacity = 0.5;
        }
        // ustaw zdjecie
        public void chooseImage()
        {
            // Value 0 clears the icon; other values show the matching bitmap.
            if (whichImage != 0)
                pieceImage.Source = bitmapImages[whichImage];
            else
                pieceImage.Source = null;
        }
    }
}
