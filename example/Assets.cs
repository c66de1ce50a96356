// The Resources the scripts load, registered once: sounds, art, the item database and items, the
// player and the bots.
namespace Example
{
    internal static partial class Assets
    {
        public static void Register()
        {
            Sounds();
            Art();
            Items();
            Player();
            Bots();
        }
    }
}
