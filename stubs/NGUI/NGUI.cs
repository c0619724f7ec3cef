// Stand-in for NGUI, the interface library: widgets keep their colour, text, sprite and texture,
// buttons hold their click delegates, tweens and layouts do the plain part of their work. Nothing
// is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UIBasicSprite : UIWidget
{
    public virtual Texture mainTexture { get; set; }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite { }

public class UILabel : UIWidget
{
    public string text = "";
    public Font trueTypeFont;
    public FontStyle fontStyle;
}

/// <summary>A callback kept by a button.</summary>
public class EventDelegate
{
    public delegate void Callback();

    Callback _callback;

    public EventDelegate(Callback callback) { _callback = callback; }

    public void Execute()
    {
        if (_callback != null) _callback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>A tween: enabled while it plays; its animation is drawing, which is not rebuilt.</summary>
public class UITweener : MonoBehaviour
{
    public void ResetToBeginning() { }
    public void PlayForward() { enabled = true; }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

/// <summary>Lays its active children out one under another.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public void Reposition()
    {
        int row = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(0, -cellHeight * row, 0);
            row++;
        }
    }
}

public class UIDragScrollView : MonoBehaviour { }

/// <summary>Time that runs while Time.timeScale is 0.</summary>
public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
