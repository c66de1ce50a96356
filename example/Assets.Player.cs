// Resources: the Player prefab.
namespace Example
{
    internal static partial class Assets
    {
        static void Player()
        {
        }
    }
}
