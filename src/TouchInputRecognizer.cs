using System;
using UnityEngine;

/// <summary>
/// Turns mouse button 0 (a finger on the device) into swipes. Recognize must run once a frame;
/// a press it does not see starts no swipe.
/// </summary>
public static class TouchInputRecognizer
{
    public static Action<Swipe> _AnnounceTouch_Start;
    public static Action<Swipe> _AnnounceTouch_Stay;
    public static Action<Swipe> _AnnounceTouch_End;

    private static Swipe _swipe;

    public static void Recognize()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _swipe = new Swipe();
            _swipe._StartPosition = Input.mousePosition;
            _swipe._CurrentPosition = Input.mousePosition;

            if (_AnnounceTouch_Start != null)
            {
                _AnnounceTouch_Start(_swipe);
            }
        }
        else if (Input.GetMouseButton(0) && _swipe != null)
        {
            _swipe._CurrentPosition = Input.mousePosition;

            if (_AnnounceTouch_Stay != null)
            {
                _AnnounceTouch_Stay(_swipe);
            }
        }

        if (Input.GetMouseButtonUp(0) && _swipe != null)
        {
            // The swipe is dropped before the callback, which may start a new state.
            Swipe swipe = _swipe;
            _swipe = null;
            swipe._CurrentPosition = Input.mousePosition;
            swipe._EndPosition = Input.mousePosition;

            if (_AnnounceTouch_End != null)
            {
                _AnnounceTouch_End(swipe);
            }
        }
    }
}
