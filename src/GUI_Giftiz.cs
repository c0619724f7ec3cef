/*
 * Drives the campaign button from GiftizController's button state, on Android only. Initialize
 * wires the click and stops the tween. Refresh is meant to be called again and again: it hides the
 * button when the state is OFF. Otherwise it shows the button and picks a sprite, and only the
 * warning state keeps the pulsing tween running.
 */
using UnityEngine;

public class GUI_Giftiz : MonoBehaviour
{
    public UISprite _texture_Button;
    public UIButton _button;
    public UITweener _tweener;

    public void Initialize()
    {
        _button.onClick.Clear();
        _button.onClick.Add(new EventDelegate(ButtonResponse));

        _tweener.enabled = false;
    }

    private void ButtonResponse()
    {
        // On other platforms a click does nothing.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        GiftizController.ButtonClicked();
    }

    public void Refresh()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        GiftizButtonState buttonState = GiftizController.GetButtonState();

        if (buttonState == GiftizButtonState.OFF) // OFF
        {
            if (_button.gameObject.activeSelf)
            {
                _button.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!_button.gameObject.activeSelf)
            {
                _button.gameObject.SetActive(true);
            }

            if (buttonState == GiftizButtonState.Default) // ON
            {
                _texture_Button.spriteName = "giftiz_logo";
                // The tween may have stopped partway through a scale, so the scale is reset to one
                // when it is turned off.
                if (_tweener.enabled)
                {
                    _tweener.enabled = false;
                    _texture_Button.transform.localScale = Vector3.one;
                }
            }
            else if (buttonState == GiftizButtonState.BadgeOn) // BadgeOn
            {
                _texture_Button.spriteName = "giftiz_logo_badge";
                if (_tweener.enabled)
                {
                    _tweener.enabled = false;
                    _texture_Button.transform.localScale = Vector3.one;
                }
            }
            else if (buttonState == GiftizButtonState.BadgeOnText) // BadgeOnText
            {
                _texture_Button.spriteName = "giftiz_logo_warning";
                // The tween restarts only when it is not already running, so repeated Refresh
                // calls don't jump the animation back to its start.
                if (!_tweener.enabled)
                {
                    _tweener.enabled = true;
                    _tweener.ResetToBeginning();
                    _tweener.PlayForward();
                }
            }
        }
    }
}
