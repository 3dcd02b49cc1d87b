/*
 * A human side: every IPlayer call is empty, because its moves come from board clicks handled in
 * Board.
 */
using System;

namespace NotChessGame
{
    public class HumanPlayer : IPlayer
    {
        public event EventHandler lockGame;
        private PlayerColor playerColor;
        public HumanPlayer(PlayerColor _playerColor)
        {
            playerColor = _playerColor;
        }
        /// <summary>
        /// No work here; choosePlayer still calls it on a human turn.
        /// </summary>
        public void makeMove()
        {
        }
        public void stop()
        {
        }
        public void getState(Square[,] _boardState)
        {
        }
    }
}
