// Stand-in for Unity's on-screen keyboard: the Player's "type TEXT" command finishes the open one.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default,
        ASCIICapable,
    }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard open;

        public string text;
        public bool done;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            open = new TouchScreenKeyboard { text = text };
            return open;
        }
    }
}
