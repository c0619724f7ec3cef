using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A popup of pages. The next button ends the page and shows the following one; after the last
/// page it closes the popup. Each opening starts again from the first page.
/// </summary>
public abstract class PhasePopUp : PopUp
{
	public List<GameObject> _phase_List ;
	public UIButton _button_Next ;

	private int _currentPhase ;

	protected override void Initialize_PopUp()
	{
		_button_Next.onClick.Clear() ;
		_button_Next.onClick.Add( new EventDelegate( ButtonResponse_Next ) ) ;

		Initialize_PhasePopUp() ;
	}
	protected abstract void Initialize_PhasePopUp() ;

	public void Reset()
	{
		_currentPhase = 0 ;
		ShowPhase() ;
		StartPhase() ;
	}

	public override void Refresh()
	{
		Reset() ;
	}

	private void ButtonResponse_Next()
	{
		EndPhase() ;
		_currentPhase++ ;

		if ( _currentPhase >= _phase_List.Count )
		{
			Close() ;
			return ;
		}

		ShowPhase() ;
		StartPhase() ;
	}

	private void ShowPhase()
	{
		for ( int i = 0 ; i < _phase_List.Count ; i++ )
		{
			_phase_List[i].SetActive( i == _currentPhase ) ;
		}
	}

	protected abstract void StartPhase() ;
	protected abstract void EndPhase() ;
}
