// Stand-in for the VHS camera-effect asset's namespace. CameraFoundEffect.cs has `using VHS;` but uses
// none of its types, so the namespace only has to exist. A namespace with no types leaves nothing in
// the compiled assembly and could not be found from the game assembly, so it holds one internal,
// unused marker type; nothing else belongs here.
namespace VHS
{
    internal static class NamespaceMarker
    {
    }
}
