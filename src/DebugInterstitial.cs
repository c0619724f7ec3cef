/*
 * Static calls drive a single debug panel: Initialize finds the scene's instance, colors and
 * labels it, wires its close button and hides it; Open shows it; the close button hides it again.
 * Initialize must run before Open.
 */
using UnityEngine;

public class DebugInterstitial : MonoBehaviour
{
	private static DebugInterstitial _instance;
	
	public UIBasicSprite _texture_Frame;
	public UIBasicSprite _texture_Floor;
	public UILabel _label_Button_Close;
	public UIButton _button_Close;
	
	
	public static void Initialize()
	{
		_instance = FindObjectOfType<DebugInterstitial>();
		
		_instance._texture_Frame.color = ColorSet._Color_ButtonFrame;
		_instance._texture_Floor.color = ColorSet._Color_ButtonBase;
		_instance._label_Button_Close.color = ColorSet._Color_ButtonFrame;
		
		_instance._label_Button_Close.text = TextSet_Common._Close;
		
		// Clearing first keeps a repeated Initialize from adding a second close handler.
		_instance._button_Close.onClick.Clear();
		_instance._button_Close.onClick.Add( new EventDelegate( ButtonResponse ) );
		
		_instance.gameObject.SetActive( false );
	}
	
	
	private static void ButtonResponse()
	{
		_instance.gameObject.SetActive( false );
	}
	
	
	public static void Open()
	{
		_instance.gameObject.SetActive( true );
	}
}
