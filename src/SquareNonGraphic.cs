using NotChessGame;
using System.Windows;
using System.Windows.Controls;

//reprezentuje obiekt nie-graficzny Pole szachownicy
//informuje o pozycji na planszy
//informuje o jego zawartosci
namespace NotChessGame
{
    /// <summary>
    /// A board square with no graphics. It holds its (row, column) and the Piece on it. Piece
    /// starts null until assigned.
    /// </summary>
    public class SquareNonGraphic
    {
        private IntPoint tablePosition; // tablica przechowujaca wspolrzedne na planszy (numer rzedu, numer kolumny)
        private Piece piece;
        public Piece Piece
        {
            get { return piece; }
            set { piece = value; }
        }
        //wspolrzedne na planszy
        public IntPoint TablePosition
        {
            get { return tablePosition; }
            set { tablePosition = value; }
        }
        //konstruktor
        public SquareNonGraphic(IntPoint _tablePosition)
        {
            tablePosition = _tablePosition;
        }
    }
}
