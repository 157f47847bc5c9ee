// Stand-in for the UnityEngine.UIElements namespace (the engine is not on this machine): the game
// imports it and uses nothing from it. A namespace only exists for other assemblies when it holds a
// type, hence the one internal marker.
namespace UnityEngine.UIElements
{
    /// <summary>Marks the namespace so that importing it compiles; nothing uses it.</summary>
    internal static class NamespaceMarker
    {
    }
}
