/*
 * Holds what is needed to resume a game as serializable classes: time, score, turn, pending shot,
 * stage corners, enemies and slicer. Vectors are kept as separate x and y floats behind
 * properties, which drop z on write and return z 0 on read. StageData derives its corners from the
 * current stage width when constructed, so _StageWidth must be set first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayStatus {

	public float _TimeRemains;
	
	public Wrapped_Int _Score;

	public int _CurrentTurn;
	
	public bool _OnShooting;
	
	private float _shootingTarget_X;
	private float _shootingTarget_Y;
	
	public StageData _StageData;

	/// <summary>
	/// Created inline, so a status that never runs Initialize still has an empty list.
	/// </summary>
	public List<EnemyData> _EnemyData_List = new List<EnemyData>();
	
	public SlicerData _SlicerData;
	
//>> Property
	
	public Vector3 _ShootingTarget {
		// A target written with z 5 reads back with z 0.
		get { return Vector3.right * _shootingTarget_X + Vector3.up * _shootingTarget_Y; }
		set {
			_shootingTarget_X = value.x;
			_shootingTarget_Y = value.y;
		}
	}



	public void Initialize () 
	{
		// A new game gets 10 time remaining, turn 1 and no pending shot. Its score wrapper is
		// constructed with 10 and then reset, and it gets fresh stage and slicer data.
		_TimeRemains = 10;
		
		_Score = new Wrapped_Int ( 10 );
		_Score.Reset ();
		
		_CurrentTurn = 1;
		
		_OnShooting = false;
		_ShootingTarget = Vector3.zero;

		_StageData = new StageData ();

		_SlicerData = new SlicerData ();
		
	}



}


[System.Serializable]
public class SlicerData {

	public SlicerPointPosition _PointPosition;
	
	public SlicerData () 
	{
		_PointPosition = SlicerPointPosition.BOTTOM;
	}
		
}

[System.Serializable]
public class EnemyData {
	
	public float _SpeedRatio;
	
	private float _position_X;
	private float _position_Y;

	private float _velocity_X;
	private float _velocity_Y;

	public EnemyData () 
	{
		// Speed ratio defaults to 1, while position and velocity start at zero.
		_SpeedRatio = 1;
	}
	
	//>> Property
	
	public Vector3 _Position {
		get { return Vector3.right * _position_X + Vector3.up * _position_Y; }
		set {
			_position_X = value.x;
			_position_Y = value.y;
		}
	}
	
	public Vector3 _Velocity {
		get { return Vector3.right * _velocity_X + Vector3.up * _velocity_Y; }
		set {
			_velocity_X = value.x;
			_velocity_Y = value.y;
		}
	}
}

[System.Serializable]
public class StageData {
	
	private float _LocationRight_X;
	private float _LocationRight_Y;
	private float _LocationTop_X;
	private float _LocationTop_Y;
	private float _LocationLeft_X;
	private float _LocationLeft_Y;
	private float _LocationBottom_X;
	private float _LocationBottom_Y;
	
	/// <summary>
	/// Corners sit on the axes at half the stage width; at width 10 they are (5,0), (0,5), (-5,0)
	/// and (0,-5).
	/// </summary>
	public StageData () 
	{
		_PointPosition_Right = Vector3.right * InGame_Imp._StageWidth * 0.5f;
		_PointPosition_Top = Vector3.up * InGame_Imp._StageWidth * 0.5f;
		
		_PointPosition_Left = Vector3.left * InGame_Imp._StageWidth * 0.5f;
		_PointPosition_Bottom = Vector3.down * InGame_Imp._StageWidth * 0.5f;
		
	}
	
	//>> Property
	
	public Vector3 _PointPosition_Right {
		get { return Vector3.right * _LocationRight_X + Vector3.up * _LocationRight_Y; }
		set {
			_LocationRight_X = value.x;
			_LocationRight_Y = value.y;
		}
	}
	
	public Vector3 _PointPosition_Top {
		get { return Vector3.right * _LocationTop_X + Vector3.up * _LocationTop_Y; }
		set {
			_LocationTop_X = value.x;
			_LocationTop_Y = value.y;
		}
	}
	
	public Vector3 _PointPosition_Left {
		get { return Vector3.right * _LocationLeft_X + Vector3.up * _LocationLeft_Y; }
		set {
			_LocationLeft_X = value.x;
			_LocationLeft_Y = value.y;
		}
	}
	
	public Vector3 _PointPosition_Bottom {
		get { return Vector3.right * _LocationBottom_X + Vector3.up * _LocationBottom_Y; }
		set {
			_LocationBottom_X = value.x;
			_LocationBottom_Y = value.y;
		}
	}
	
}
