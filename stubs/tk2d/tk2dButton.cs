// Stand-in for 2D Toolkit's tk2dButton: ButtonPressedEvent is raised when the Player's "tap NAME" reaches it.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandler(tk2dButton source);

    public event ButtonHandler ButtonPressedEvent;

    internal void Press()
    {
        if (ButtonPressedEvent != null)
        {
            ButtonPressedEvent(this);
        }
    }

    internal override string Shows()
    {
        var buttonCollider = GetComponent<Collider>();
        return buttonCollider != null && buttonCollider.enabled ? "button" : "button off";
    }
}
