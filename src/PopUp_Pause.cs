using UnityEngine;

/// <summary>
/// Shown while the game is paused; its resume button closes it, which resumes the game.
/// </summary>
public class PopUp_Pause : PopUp
{
	public UIButton _button_Resume ;
	public UIBasicSprite _texture_Icon ;

	protected override void Initialize_PopUp()
	{
		_texture_Body.color = ColorSet._Color_ButtonBase ;
		_texture_Frame.color = ColorSet._Color_ButtonFrame ;
		_texture_Icon.color = ColorSet._Color_ButtonFrame ;

		_button_Resume.onClick.Clear() ;
		_button_Resume.onClick.Add( new EventDelegate( Close ) ) ;
	}
}
