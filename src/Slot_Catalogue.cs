/*
 * Shows one catalogue entry in a list slot. Initialize fills fonts, colours, texts, a date, a
 * state badge and the icon from a CatalogueData. It also binds the button, which opens the store
 * page or launches the app depending on the entry's flags.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class Slot_Catalogue : MonoBehaviour
{
    private CatalogueData _data;

    public Transform _transform;
    public UIBasicSprite _texture_Frame;
    public UIBasicSprite _texture_Icon;
    public UILabel _label_Title;
    public UILabel _label_Description;
    public UILabel _label_Date;
    public UILabel _label_State;
    public UIBasicSprite _texture_State;
    public UIButton _button;
    public UITweener _tweener_State;

    /// <summary>
    /// Reused for the date text and cleared on each Initialize.
    /// </summary>
    private StringBuilder _str_Date = new StringBuilder();


    public void Initialize(CatalogueData data)
    {
        // Applies the shared font to every label under the slot, including the ones not held in
        // fields.
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].trueTypeFont = FontHolder.GetFont();
            labels[i].fontStyle = FontStyle.Normal;
        }

        _data = data;

        _texture_Frame.color = ColorSet._Color_ButtonFrame;
        _label_Title.color = ColorSet._Color_ButtonBase;
        _label_Description.color = ColorSet_Common._Color_TextGray;
        _label_Date.color = ColorSet_Common._Color_TextGray;

        _label_Title.text = data._title;
        _label_Description.text = data._description;

        _str_Date.Remove(0, _str_Date.Length);
        _str_Date.Append(data._year);
        _str_Date.Append("-");
        // Month and day are padded to two digits and the year is not: month 3 becomes 03, while
        // day 12 stays 12.
        if (data._month < 10)
        {
            _str_Date.Append("0");
        }
        _str_Date.Append(data._month);
        _str_Date.Append("-");
        if (data._day < 10)
        {
            _str_Date.Append("0");
        }
        _str_Date.Append(data._day);
        _label_Date.text = _str_Date.ToString();

        // Installed entries show only the tinted state sprite. Other entries show a text label,
        // which pulses only for the most recent entry.
        if (data._installed)
        {
            _texture_State.gameObject.SetActive(true);
            _texture_State.color = ColorSet_Common._Color_TextStrongGreen;
            _label_State.gameObject.SetActive(false);
        }
        else
        {
            _texture_State.gameObject.SetActive(false);
            _label_State.gameObject.SetActive(true);

            if (data._mostRecent)
            {
                _label_State.text = TextSet_Common._NewCatalogue;
                _label_State.color = ColorSet_Common._Color_TextOrange;
                _tweener_State.enabled = true;
                _tweener_State.ResetToBeginning();
                _tweener_State.PlayForward();
            }
            else
            {
                _label_State.text = TextSet_Common._Catalogue_SlotState_NotInstalled;
                _label_State.color = ColorSet_Common._Color_TextOrange;
                // Resets the scale the tween may have left behind, because this slot can be reused
                // for a different entry.
                _label_State.transform.localScale = Vector3.one;
                _tweener_State.enabled = false;
            }
        }

        // LoadImage replaces the 256 by 256 size with the size of the decoded image.
        Texture2D tex = new Texture2D(256, 256);
        tex.LoadImage(data._icon);
        _texture_Icon.mainTexture = tex;

        this.transform.localScale = Vector3.one;
        this.transform.localEulerAngles = Vector3.zero;

        _button.onClick.Clear();
        _button.onClick.Add(new EventDelegate(ButtonResponse));
    }

    private void ButtonResponse()
    {
        // The running app is also installed, so this check comes first; otherwise clicking its own
        // entry would take the launch branch.
        if (_data._isCurrentPackage)
        {
            Application.OpenURL(_data._url);
        }
        else if (_data._installed)
        {
            LaunchApp();
        }
        else
        {
            Application.OpenURL(_data._url);
        }
    }

    /// <summary>
    /// Uses _path as the package name, asks the package manager for its launch intent, and starts
    /// it from the current activity.
    /// </summary>
    private void LaunchApp()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", _data._path);
            currentActivity.Call("startActivity", launchIntent);
        }
    }
}
