// Stand-in for the Input System package's Users namespace (the package is not on this machine):
// src imports UnityEngine.InputSystem.Users and uses nothing from it, so it only has to exist.
namespace UnityEngine.InputSystem.Users
{
    /// <summary>Marks the namespace so that importing it compiles; nothing uses it.</summary>
    internal static class NamespaceMarker
    {
    }
}
