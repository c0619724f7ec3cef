/*
 * Creates the game's shared runtime materials. A scene MaterialHolder supplies template materials
 * set in the Inspector, and Initialize clones each template into a new Material tinted with a
 * ColorSet color. Each clone is stored in a static field for rendering code to read. Because the
 * colors are read at clone time, ColorSet.Initialize must run before this. A MaterialHolder
 * component must also exist in the scene, or the first clone throws a NullReferenceException. Each
 * static material is its own instance, so changing one material's color leaves the others built
 * from the same template untouched.
 */
using UnityEngine;

public class MaterialHolder : MonoBehaviour
{
	/// <summary>
	/// Set by Initialize from the scene and used only to reach the Inspector templates.
	/// </summary>
	static MaterialHolder _instance;

	//For Inspector
	public Material _source_Circle_HCL;
	public Material _source_Circle_RGB;
	public Material _source_Donut_HCL;
	public Material _source_Donut_RGB;
	public Material _source_Quad_HCL;
	public Material _source_Quad_RGB;
	public Material _source_Quad_Vertex;
	public Material _source_GradQuad_RGB;
	public Material _source_GuidLine_RGB;

	//For use
	public static Material _Material_PlayerBall;
	public static Material _Material_MoveLine;
	public static Material _Material_GuideLine;
	public static Material _Material_TargetGuide;
	public static Material _Material_PlayerCreate;
	public static Material _Material_PlayerBreak;
	public static Material _Material_Floor;
	public static Material _Material_GuideTriangle;
	public static Material _Material_SliceEffect;	//スライスエフェクトで使用するマテリアル。
	public static Material _Material_Enemy;
	public static Material _Material_Enemy_Pause;
	public static Material _Material_EnemyCreate;
	public static Material _Material_EnemyTrail;
	public static Material _Material_Shadow_Player;
	public static Material _Material_Shadow_Enemy;
	public static Material _Material_Shadow_Enemy_Pause;
	public static Material _Material_Shadow_PlayerCreate;
	public static Material _Material_Shadow_EnemyCreate;

	public static void Initialize()
	{
		// Takes the first active MaterialHolder that Unity finds in the loaded scenes; if there
		// are several, which one is picked is not specified.
		_instance = FindObjectOfType<MaterialHolder>();

		//実体を作成しインスタンスで保持する。
		_Material_PlayerBall = new Material( _instance._source_Circle_RGB ){ color = ColorSet._Color_Player };
		_Material_MoveLine = new Material ( _instance._source_Quad_RGB ){ color = ColorSet._Color_Player };
		_Material_GuideLine = new Material ( _instance._source_GuidLine_RGB ){ color = ColorSet._Color_ControlGuideLine };
		_Material_TargetGuide = new Material ( _instance._source_Circle_RGB ){ color = ColorSet._Color_ControlGuideLine };
		_Material_PlayerCreate = new Material ( _instance._source_Donut_RGB ){ color = ColorSet._Color_Player };
		_Material_PlayerBreak = new Material ( _instance._source_Quad_RGB ){ color = ColorSet._Color_Player };
		_Material_Floor = new Material ( _instance._source_Quad_RGB ){ color = ColorSet._Color_TextWhite };
		_Material_GuideTriangle = new Material ( _instance._source_Quad_RGB ){ color = ColorSet._Color_SlicedTriangle };
		_Material_SliceEffect = new Material ( _instance._source_GradQuad_RGB ){ color = ColorSet._Color_Player };
		_Material_Enemy = new Material ( _instance._source_Circle_RGB ){ color = ColorSet._Color_Enemy };
		_Material_Enemy_Pause = new Material ( _instance._source_Circle_RGB ){ color = ColorSet._Color_Enemy_Pause };
		_Material_EnemyCreate = new Material ( _instance._source_Donut_RGB ){ color = ColorSet._Color_Enemy };
		_Material_EnemyTrail = new Material ( _instance._source_Quad_Vertex ){ color = ColorSet._Color_Enemy };
		// Shadow materials reuse the circle and donut templates but take ColorSet's shadow colors,
		// which all share one translucent background tone.
		_Material_Shadow_Player = new Material ( _instance._source_Circle_RGB ){ color = ColorSet._Color_Shadow_Player };
		_Material_Shadow_Enemy = new Material ( _instance._source_Circle_RGB ){ color = ColorSet._Color_Shadow_Enemy };
		_Material_Shadow_Enemy_Pause = new Material ( _instance._source_Circle_RGB ){ color = ColorSet._Color_Shadow_EnemyPause };
		_Material_Shadow_PlayerCreate = new Material ( _instance._source_Donut_RGB ){ color = ColorSet._Color_Shadow_Player };
		_Material_Shadow_EnemyCreate = new Material ( _instance._source_Donut_RGB ){ color = ColorSet._Color_Shadow_Enemy };
	}
}
