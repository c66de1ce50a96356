// Resources: the other prefabs the level loads.
namespace Example
{
    internal static partial class Assets
    {
        static void Things()
        {
        }
    }
}
