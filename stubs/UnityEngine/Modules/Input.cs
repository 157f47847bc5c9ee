// Stand-in for UnityEngine's old Input API and Cursor (the engine is not on this machine): the mouse and keys that the host sets, and the cursor image and visibility the game sets; written for this project, not the engine's source.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Key codes, with the engine's values.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Percent = 37,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329
    }

    /// <summary>
    /// The old input API. The host moves the mouse (SetMouse) and presses keys (PressKey); a key
    /// pressed reads as down during the next frame; the engine calls EndFrame after each frame,
    /// which clears this frame's keys and mouse movement.
    /// </summary>
    public static class Input
    {
        private static Vector3 s_MousePosition;
        private static Vector3 s_MouseDelta;
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        static Input()
        {
            Engine.Resetting += Clear;
        }

        private static void Clear()
        {
            s_MousePosition = Vector3.zero;
            s_MouseDelta = Vector3.zero;
            s_KeysDown.Clear();
        }

        /// <summary>The mouse in screen pixels, (0,0) at the bottom left.</summary>
        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        /// <summary>How far the mouse moved this frame.</summary>
        public static Vector3 mousePositionDelta
        {
            get { return s_MouseDelta; }
        }

        /// <summary>True during the frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        /// <summary>Host: moves the mouse to a screen pixel, adding the move to this frame's delta.</summary>
        public static void SetMouse(Vector2 position)
        {
            Vector3 next = new Vector3(position.x, position.y, 0f);
            s_MouseDelta += next - s_MousePosition;
            s_MousePosition = next;
        }

        /// <summary>Host: presses a key; GetKeyDown reads true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        /// <summary>Engine: called after each frame; clears the frame's keys and mouse movement.</summary>
        public static void EndFrame()
        {
            s_MouseDelta = Vector3.zero;
            s_KeysDown.Clear();
        }
    }

    public enum CursorMode
    {
        Auto = 0
    }

    /// <summary>The mouse cursor: it keeps the visibility and the image the game set.</summary>
    public static class Cursor
    {
        private static bool s_Visible = true;
        private static Texture2D s_Texture;
        private static Vector2 s_Hotspot;

        static Cursor()
        {
            Engine.Resetting += Clear;
        }

        private static void Clear()
        {
            s_Visible = true;
            s_Texture = null;
            s_Hotspot = Vector2.zero;
        }

        public static bool visible
        {
            get { return s_Visible; }
            set { s_Visible = value; }
        }

        /// <summary>A null texture goes back to the system arrow.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_Texture = texture;
            s_Hotspot = hotspot;
        }

        /// <summary>The image last set (null for the system arrow).</summary>
        public static Texture2D texture
        {
            get { return s_Texture; }
        }

        /// <summary>The hotspot last set.</summary>
        public static Vector2 hotspot
        {
            get { return s_Hotspot; }
        }
    }
}
