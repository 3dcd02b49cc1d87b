/*
 * Names the three ways human and computer sides can be paired.
 */
namespace NotChessGame
{
    public enum TournamentType
    {
        HumanVersusHuman,
        HumanVersusComputer,
        ComputerVersusComputer
    }
}
