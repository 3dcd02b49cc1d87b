/*
 * Whether a side is human or computer; initializeFields chooses player classes by it.
 */
using System.Windows;
using System.Windows.Controls;
namespace NotChessGame
{
    public enum PlayerType
    {
        Human,
        Computer
    }
}
