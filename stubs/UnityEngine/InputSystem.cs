// Stand-in for Unity's Input System package, not the package: the current mouse, whose
// WarpCursorPosition moves the pointer that Input.mousePosition reports.
namespace UnityEngine.InputSystem
{
    public sealed class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public void WarpCursorPosition(Vector2 position) => Input.mousePosition = position;
    }
}

// Namespaces the scripts only name in a `using`; the stand-in has nothing in them.
namespace UnityEngine.Networking
{
    internal static class NamedOnly
    {
    }
}

namespace UnityEngine.Animations
{
    internal static class NamedOnly
    {
    }
}
