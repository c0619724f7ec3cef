/*
 * Tints the button on initialization, wall and icon with the frame color and floor with the base
 * color; Refresh does nothing.
 */
using UnityEngine;

public class MenuButton_Leaderboard : MenuButton
{
	public UIBasicSprite _texture_Wall ;
	public UIBasicSprite _texture_Floor ;
	public UIBasicSprite _texture_Icon ;
	
	protected override void Initialize_Button()
	{
		_texture_Wall.color = ColorSet._Color_ButtonFrame ;
		_texture_Floor.color = ColorSet._Color_ButtonBase ;
		_texture_Icon.color = ColorSet._Color_ButtonFrame ;
	}
	
	public override void Refresh()
	{
	}
}
