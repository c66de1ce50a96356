// Resources: the sound clips (Music/..., Audio/Sounds/...).
namespace Example
{
    internal static partial class Assets
    {
        static void Sounds()
        {
        }
    }
}
