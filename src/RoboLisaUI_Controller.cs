/*
 * Switches the system cursor between a hand texture and the default, with a fixed hotspot.
 */
using EduUtils.Events;
using UnityEngine;

public class RoboLisaUI_Controller : MonoBehaviour 
{
    public Texture2D handCursor;

    public void SetCursor(bool hand)
    {
        Cursor.SetCursor(hand ? handCursor : null, new Vector2(36, 0), CursorMode.Auto);
    }
}
