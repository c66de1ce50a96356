// Resources: the item database, the Item assets and the Items/... prefabs.
namespace Example
{
    internal static partial class Assets
    {
        static void Items()
        {
        }
    }
}
