/*
 * Colors the how-to-play screen's sprites and labels from the shared color sets and fills in the
 * guide text. Each sprite list gets a single color applied to all of its elements, and empty lists
 * are simply skipped. The guide labels are all colored orange, then the first five receive their
 * text by index. Nothing runs on its own; Initialize must be called once the lists are assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class HowToPlay_Initializer : MonoBehaviour
{
    // CONTENTS
    public List<UIBasicSprite> _texture_Stage_List;
    public List<UIBasicSprite> _texture_SlicedTriangle_List;
    public List<UIBasicSprite> _texture_Cover_List;
    public List<UIBasicSprite> _texture_PlayerBall_List;
    public List<UIBasicSprite> _texture_GuideLine_List;
    public List<UIBasicSprite> _texture_MoveLine_List;
    public List<UIBasicSprite> _texture_Enemy_List;
    public List<UILabel> _label_Guide;
    // Method
    public void Initialize()
    {
        // Mesh
        for (int i = 0; i < _texture_Stage_List.Count; i++) {
            _texture_Stage_List[i].color = ColorSet_Common._Color_TextWhite;
        }
        for (int i = 0; i < _texture_SlicedTriangle_List.Count; i++) {
            _texture_SlicedTriangle_List[i].color = ColorSet._Color_SlicedTriangle;
        }
        for (int i = 0; i < _texture_Cover_List.Count; i++) {
            // Covers use plain black instead of a ColorSet entry.
            _texture_Cover_List[i].color = Color.black;
        }
        for (int i = 0; i < _texture_PlayerBall_List.Count; i++) {
            _texture_PlayerBall_List[i].color = ColorSet._Color_Player;
        }
        for (int i = 0; i < _texture_GuideLine_List.Count; i++) {
            _texture_GuideLine_List[i].color = ColorSet._Color_ControlGuideLine;
        }
        for (int i = 0; i < _texture_MoveLine_List.Count; i++) {
            // Move lines share the player color rather than having their own.
            _texture_MoveLine_List[i].color = ColorSet._Color_Player;
        }
        for (int i = 0; i < _texture_Enemy_List.Count; i++) {
            _texture_Enemy_List[i].color = ColorSet._Color_Enemy;
        }       
        // Text
        for (int i = 0; i < _label_Guide.Count; i++) {
            _label_Guide[i].color = ColorSet_Common._Color_TextOrange;
        }
        // Text is assigned by fixed index, so _label_Guide needs at least five entries or an
        // ArgumentOutOfRangeException is thrown; labels past the fifth are colored but keep their
        // text.
        _label_Guide[0].text = TextSet._HowToPlay_1;
        _label_Guide[1].text = TextSet._HowToPlay_2;
        _label_Guide[2].text = TextSet._HowToPlay_3;
        _label_Guide[3].text = TextSet._HowToPlay_4;
        _label_Guide[4].text = TextSet._HowToPlay_5;
    }
}
