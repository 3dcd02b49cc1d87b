/*
 * Contract through which Board gives a side the grid, asks for moves, and stops it.
 */
using System;

namespace NotChessGame
{
    public interface IPlayer
    {
        void makeMove();
        void stop();
        void getState(Square[,] _boardState);
        event EventHandler lockGame;
    }
}
