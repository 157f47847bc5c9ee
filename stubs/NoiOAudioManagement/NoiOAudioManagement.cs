// Stand-in for noio's audio management package (not on this machine): src imports the
// NoiOAudioManagement namespace and uses nothing from it, so the namespace only has to exist.
namespace NoiOAudioManagement
{
    /// <summary>Marks the namespace so that importing it compiles; nothing uses it.</summary>
    internal static class NamespaceMarker
    {
    }
}
