/*
 * Numeric color and type codes; Board casts stored cell values into these.
 */
namespace NotChessGame
{
    public enum PlayerColor
    {
        White=1,
        Black=2,
        None=3
    }
    public enum PieceType
    {
        Soldier=1,
        Knight=2,
        None=3
    }
}
