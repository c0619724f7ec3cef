/*
 * Sets the game's UI strings as static fields for one language. Initialize chooses Korean when the
 * given SystemLanguage is Korean and English for any other value. It fills the shared texts from
 * TextSet_Common first, then this game's share-score and how-to-play texts. The fields stay null
 * until Initialize runs.
 */
using UnityEngine;

public class TextSet : TextSet_Common {

	public static string _ShareScore_Message_Front;
	public static string _ShareScore_Message_Rear;

	public static string _HowToPlay_1;
	public static string _HowToPlay_2;
	public static string _HowToPlay_3;
	public static string _HowToPlay_4;
	public static string _HowToPlay_5;

	public static void Initialize( SystemLanguage language ){
		if( language == SystemLanguage.Korean ){
			Initialize_Text_CommonText_Korean();
			Initialize_Text_Korean();
		}else{
			Initialize_CommonText_English();
			Initialize_Text_English();
		}
	}

	private static void Initialize_Text_English(){
		_ShareScore_Message_Front = "I got";
		_ShareScore_Message_Rear = "score on INFINITE SLICE. Let's play with me!";

		// Line breaks are written into the strings; the Korean texts 4 and 5 are single lines,
		// while their English counterparts contain a \n.
		_HowToPlay_1 = "Hold screen and drag\nto aim slice direction.";
		_HowToPlay_2 = "Release finger after aiming finished\nto slice.";
		_HowToPlay_3 = "Slice with red balls\nto activate additional slice.";
		_HowToPlay_4 = "When slicer collide with red ball,\ngame is over.";
		_HowToPlay_5 = "Challenge\nto make your high score.";
	}

	private static void Initialize_Text_Korean(){
		_ShareScore_Message_Front = "무한 슬라이스에서";
		_ShareScore_Message_Rear = "점을 달성했어요. 함께 플레이해요~";
		
		_HowToPlay_1 = "손가락을 화면에 대고 움직이면\n발사 방향을 조준할 수 있습니다.";
		_HowToPlay_2 = "조준 후 화면에서 손을 떼면\n슬라이스 됩니다.";
		_HowToPlay_3 = "붉은 공과 함께 슬라이스 하면\n추가 슬라이스가 발동합니다.";
		_HowToPlay_4 = "붉은 공과 충돌하면 게임오버 됩니다.";
		_HowToPlay_5 = "최고점수에 도전해보세요!";
	}
}
