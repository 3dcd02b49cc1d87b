/*
 * Stores one record for a searched position: the depth it was recorded at, lower and upper score
 * bounds, the side to move and the board as a byte grid. Every member is a plain get/set property
 * over a private field.
 */
namespace NotChessGame
{
    public class TTState
    {
        private int depth;
        private int lowerBound;
        private int upperBound;
        private PlayerColor playerColor;
        private byte[,] byteState;

        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public int LowerBound
        {
            get { return lowerBound; }
            set { lowerBound = value; }
        }

        public int UpperBound
        {
            get { return upperBound; }
            set { upperBound = value; }
        }

        /// <summary>
        /// The getter and setter pass the array reference through, so a caller that changes the
        /// array after storing it also changes this entry.
        /// </summary>
        public byte[,] ByteState
        {
            get { return byteState; }
            set { byteState = value; }
        }

        public PlayerColor PlayerColor
        {
            get { return playerColor; }
            set { playerColor = value; }
        }

        public TTState()
        {
            // An entry starts unbounded, so a bound that recordHash does not set never narrows
            // the search.
            lowerBound = System.Int32.MinValue;
            upperBound = System.Int32.MaxValue;
        }
    }
}
