// Level: the things the player uses: doors, traps, switches, the car and the smaller parts.
namespace Example
{
    internal static partial class LevelScene
    {
        static void Things()
        {
        }
    }
}
