// Resources: the other prefabs the level's things load. The RC car's wheels load Particles/Trail,
// which Assets.Items registers with the items; nothing else is loaded by the things.
namespace Example
{
    internal static partial class Assets
    {
        static void Things()
        {
        }
    }
}
