/*
 * Shows a time value in a white label, its text produced by StringUtil.SetCipher with argument 2.
 */
using UnityEngine;

public class GUI_TimeRemains : MonoBehaviour
{
	public UILabel _label_Value ;

	public void Initialize()
	{
		_label_Value.color = ColorSet_Common._Color_TextWhite ;
	}
	public void UpdateValue( float value )
	{
		_label_Value.text = StringUtil.SetCipher( value, 2 ) ;
	}
}
