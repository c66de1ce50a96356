// Scene 0: the main menu with its loading screen, shop, ads, sound settings and debug console.
namespace Example
{
    internal static class MenuScene
    {
        public static void Build()
        {
        }
    }
}
