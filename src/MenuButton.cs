using UnityEngine;

/// <summary>
/// A menu button: Initialize wires its UIButton to the click action, then colours it.
/// </summary>
public abstract class MenuButton : MonoBehaviour
{
	public UIButton _button ;

	public void Initialize( EventDelegate.Callback clickCallback )
	{
		_button.onClick.Clear() ;
		_button.onClick.Add( new EventDelegate( clickCallback ) ) ;

		Initialize_Button() ;
	}
	protected abstract void Initialize_Button() ;

	public abstract void Refresh() ;
}
