// Stand-in for the MyBox package (not on this machine): src imports the MyBox namespace and uses
// nothing from it, so the namespace only has to exist.
namespace MyBox
{
    /// <summary>Marks the namespace so that importing it compiles; nothing uses it.</summary>
    internal static class NamespaceMarker
    {
    }
}
