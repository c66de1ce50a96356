// Level: the canvas with GameManager, GUIManager, Inventory, CraftGUI and every HUD, menu, poster, notification, inventory and car panel; the spawn points and the cinematic.
namespace Example
{
    internal static partial class LevelScene
    {
        static void Canvas()
        {
        }
    }
}
