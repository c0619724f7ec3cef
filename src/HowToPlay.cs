/*
 * Prepares the how-to-play popup: hides the inherited body and frame textures, sets a white title
 * from TextSet_Common, then initializes _initializer; phase start and end do nothing.
 */
using UnityEngine;

public class HowToPlay : PhasePopUp
{
	public HowToPlay_Initializer _initializer ;
	public UILabel _label_Title ;
	
	protected override void Initialize_PhasePopUp()
	{
		_texture_Body.gameObject.SetActive( false ) ;
		_texture_Frame.gameObject.SetActive( false ) ;
		
		_label_Title.color = ColorSet_Common._Color_TextWhite ;
		_label_Title.text = TextSet_Common._HowToPlay_Title ;
		
		_initializer.Initialize() ;
	}
	
	protected override void StartPhase()
	{
	}
	protected override void EndPhase()
	{
	}
}
