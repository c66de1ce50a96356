// Level: the sectors with their routines and points, the connectors and windows, the zones the bots and the player walk through.
namespace Example
{
    internal static partial class LevelScene
    {
        static void World()
        {
        }
    }
}
