// Resources: sprites and UI prefabs (PosterImages, CinematicImages, ...).
namespace Example
{
    internal static partial class Assets
    {
        static void Art()
        {
        }
    }
}
