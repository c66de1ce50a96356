// Resources: the Clown, Triceratops, Rex and Crow prefabs.
namespace Example
{
    internal static partial class Assets
    {
        static void Bots()
        {
        }
    }
}
