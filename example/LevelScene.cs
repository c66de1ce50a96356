// Scenes 1 and 2: the game level (scene 2 is the same level, on which GameManager spawns the dino
// bots). The canvas with the game's managers comes first, then the house and its sectors, then the
// things the player uses.
namespace Example
{
    internal static partial class LevelScene
    {
        public static void Build()
        {
            Canvas();
            World();
            Things();
        }
    }
}
