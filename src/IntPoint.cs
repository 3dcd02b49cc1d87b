/*
 * Holds a mutable column (X) and row (Y) pair of integers used as board or canvas coordinates.
 */
namespace NotChessGame
{
    public class IntPoint
    {
        private int x, y;
        
        public IntPoint(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        public int X
        {
            set { x = value; }
            get { return x; }
        }

        public int Y
        {
            set { y = value; }
            get { return y; }
        }

        /// <summary>
        /// Metoda sluzaca do wypisania wspolrzednych w formacie szachowym
        /// </summary>
        public string formattedString()
        {
            // Row number first, then column letter: x=2, y=0 gives "1" + 'C' = "1C", since 65 is
            // 'A'.
            return (y + 1).ToString() + ((char)(x + 65)).ToString();
        }
    }
}
