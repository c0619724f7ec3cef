/*
 * Builds the game's color palette as static fields. Initialize first fills the shared base colors,
 * then derives the background, button, player, enemy, guide and shadow colors from them and from
 * hue, chroma and luma values passed to GetColor_From_HCL. Other code such as MaterialHolder reads
 * these fields, so Initialize has to run before it.
 */
using UnityEngine;

public class ColorSet : ColorSet_Common {

	//Color
	public static Color _Color_Background;
	public static Color _Color_ButtonFrame;
	public static Color _Color_ButtonBase;
	public static float _Hue_Player;
	public static float _Hue_Enemy;
	public static float _Hue_EnemyPause;
	public static float _Chroma_Common;
	public static float _Luma_Common;
	public static Color _Color_Player;
	public static Color _Color_Enemy;
	public static Color _Color_Enemy_Pause;
	public static Color _Color_ControlGuideLine;
	public static Color _Color_SlicedTriangle;
	public static Color _Color_Shadow_Player;
	public static Color _Color_Shadow_Enemy;
	public static Color _Color_Shadow_EnemyPause;

	public static void Initialize(){
		// Has to run first, because Initialize_Color copies _Color_TextBlack and _Color_TextWhite,
		// which are still unset before this call.
		Initialize_CommonColor();
		Initialize_Color();
	}

	private static void Initialize_Color(){
		_Color_Background = _Color_TextBlack;
		_Color_ButtonFrame = _Color_TextWhite;
		_Color_ButtonBase = _Color_TextBlack;
		
		_Hue_Player = 230f;
		_Hue_Enemy = 2f;
		_Hue_EnemyPause = 135f;
		_Chroma_Common = 0.6f;
		_Luma_Common = 0.6f;

		_Color_Player = GetColor_From_HCL( _Hue_Player, _Chroma_Common, _Luma_Common );
		_Color_Enemy = GetColor_From_HCL( _Hue_Enemy, _Chroma_Common, _Luma_Common );
		_Color_Enemy_Pause = GetColor_From_HCL( _Hue_EnemyPause, _Chroma_Common, _Luma_Common );
		// The guide line and sliced triangle keep the player hue and chroma, but use luma 0.7 and
		// 0.9 instead of the common 0.6.
		_Color_ControlGuideLine = GetColor_From_HCL( _Hue_Player, _Chroma_Common, 0.7f );
		_Color_SlicedTriangle = GetColor_From_HCL( _Hue_Player, _Chroma_Common , 0.9f );
		// Color is a struct, so this is a copy: setting alpha to 0.3 leaves _Color_Background
		// unchanged, and all three shadows get the same translucent background tone.
		Color shadow_Color = _Color_Background;
		shadow_Color.a = 0.3f;
		_Color_Shadow_Player = shadow_Color;
		_Color_Shadow_Enemy = shadow_Color;
		_Color_Shadow_EnemyPause = shadow_Color;
	}
}
