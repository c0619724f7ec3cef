using System;
using UnityEngine;

/// <summary>
/// A popup window. Its colliders take no touch while it fades; PopUpController switches them.
/// </summary>
public abstract class PopUp : MonoBehaviour
{
	public UIBasicSprite _texture_Body ;
	public UIBasicSprite _texture_Frame ;

	private Action _callback_Close ;
	private Collider[] _colliderCash = new Collider[0] ;

	public void Initialize( Action closeCallback )
	{
		_callback_Close = closeCallback ;

		Initialize_PopUp() ;
		UpdateColliderCash() ;
	}
	protected abstract void Initialize_PopUp() ;

	public virtual void Refresh()
	{
	}

	/// <summary>
	/// Leaves hiding the popup to the close callback.
	/// </summary>
	public void Close()
	{
		if ( _callback_Close != null )
		{
			_callback_Close() ;
		}
	}

	/// <summary>
	/// Must run again after colliders are added, such as newly created slots.
	/// </summary>
	public void UpdateColliderCash()
	{
		_colliderCash = GetComponentsInChildren<Collider>( true ) ;
	}

	public void SetColliderEnabled( bool enabled )
	{
		for ( int i = 0 ; i < _colliderCash.Length ; i++ )
		{
			_colliderCash[i].enabled = enabled ;
		}
	}
}
