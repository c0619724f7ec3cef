// What the host's `show` command prints: the state a player would see on the screen.
using System;
using System.Text;
using UnityEngine;

static class Show
{
    /// <summary>
    /// Prints only x and y with two decimals, because play happens on the XY plane. For example,
    /// (1.234, -0.5, 9) prints as "(1.23, -0.50)".
    /// </summary>
    static string P(Vector3 v) { return string.Format("({0:F2}, {1:F2})", v.x, v.y); }

    public static void Game()
    {
        // Starts from the static InGame_Imp._instance and follows the fields that Scene.BuildGame
        // wired.
        InGame_Imp game = InGame_Imp._instance;
        PlayManager play = game._playManager;
        Stage stage = play._stage;
        Slicer slicer = play._slicer;

        Console.WriteLine("state " + GUIController._currentState);
        Console.WriteLine("score " + game._Score_Current);
        Console.WriteLine("best " + UserData._Score_Best);
        Console.WriteLine("turn " + InGame_Imp._CurrentTurn);

        // The slicer is "moving" while _IsOnMove is set. Otherwise it is "waiting" when the head
        // exists and its object is active, and "broken" in every other case, such as a deactivated
        // head.
        string slicerState = slicer._IsOnMove ? "moving" : (slicer._Head != null && slicer._Head.gameObject.activeSelf ? "waiting" : "broken");
        Console.WriteLine("slicer " + slicerState + " at " + P(slicer._shootStartPoint._transform.position) + ", balls " + slicer._ball_List.Count);
        // The guide counts as shown when its line holder is active, and the printed point is the
        // target holder's position.
        Console.WriteLine("guide line " + (slicer._guideLine._transform_LineHolder_1.gameObject.activeSelf ? "shown to " + P(slicer._guideLine._transform_TargetHolder.position) : "hidden")
            + ", guide triangle " + (stage._triangle_SliceGuide.gameObject.activeSelf ? "shown" : "hidden"));
        Console.WriteLine("corners right " + P(stage._PointPosition_Right) + " top " + P(stage._PointPosition_Top)
            + " left " + P(stage._PointPosition_Left) + " bottom " + P(stage._PointPosition_Bottom));

        // Prints the enemy count, then each enemy's position, then the size of the
        // appearing-or-leaving list.
        StringBuilder enemies = new StringBuilder("enemies " + play._enemyGenerator._enemy_List.Count);
        foreach (Enemy enemy in play._enemyGenerator._enemy_List) enemies.Append(" " + P(enemy._transform.position));
        enemies.Append(", appearing or going " + play._enemyGenerator._enemy_OnDirect_List.Count);
        Console.WriteLine(enemies.ToString());

        // FindObjectsOfType counts only active BreakEffect components, so pooled pieces that are
        // switched off are not counted.
        Console.WriteLine("pieces " + UnityEngine.Object.FindObjectsOfType<BreakEffect>().Length
            + ", camera grey " + game._cameras._GrayScale.ToString("F2") + " at " + P(game._camInstance._mainCamera.transform.position)
            + " size " + game._camInstance._mainCamera.orthographicSize.ToString("F2"));

        StringBuilder buttons = new StringBuilder("buttons");
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
        {
            // Filters on the direct parent only, so buttons nested deeper under the GUI, such as
            // Button_Giftiz, are left out.
            if (button.transform.parent.GetComponent<GUIController>() != null) buttons.Append(" " + button.name);
        }
        Console.WriteLine(buttons.ToString());

        PopUp popUp = PopUpController._CurrentPopUp;
        PopUpController_Imp popUps = UnityEngine.Object.FindObjectOfType<PopUpController_Imp>();
        Console.WriteLine("popup " + (popUp == null ? "none" : popUp.name + ", cover " + popUps._texture_Cover.color.a.ToString("F2")));
        // Catalogue detail is printed only when the current popup is the catalogue.
        if (popUp is PopUp_Catalogue) Catalogue((PopUp_Catalogue)popUp);
        Console.WriteLine("banner " + (AdController._BannerView._IsShown ? "shown" : "hidden"));
        Console.WriteLine("interstitial " + (UnityEngine.Object.FindObjectOfType<DebugInterstitial>() != null ? "shown" : "hidden"));
        GUI_Giftiz giftiz = UnityEngine.Object.FindObjectOfType<GUI_Giftiz>();
        // activeInHierarchy makes Giftiz read "hidden" if the button or any parent is inactive;
        // otherwise the logo's sprite name is printed.
        Console.WriteLine("giftiz " + (giftiz != null && giftiz._button.gameObject.activeInHierarchy ? giftiz._texture_Button.spriteName : "hidden"));
    }

    static string Slot(Slot_Catalogue slot)
    {
        // An active State label prints its text, and an inactive one prints "installed", giving
        // lines such as "Title [installed]".
        string state = slot._label_State.gameObject.activeSelf ? slot._label_State.text : "installed";
        return slot._label_Title.text + " [" + state + "]";
    }

    static void Catalogue(PopUp_Catalogue catalogue)
    {
        // While loading, only the spinner angle is printed with no decimals, and the slots are
        // skipped.
        if (catalogue._transform_Loading.gameObject.activeSelf)
        {
            Console.WriteLine("catalogue loading, spinner at " + catalogue._transform_Loading.localEulerAngles.z.ToString("F0"));
            return;
        }
        StringBuilder line = new StringBuilder("catalogue");
        // The most recent slot comes first, followed by a semicolon, then each active slot in list
        // order.
        if (catalogue._slot_MostRecent.gameObject.activeSelf) line.Append(" recent " + Slot(catalogue._slot_MostRecent) + ";");
        foreach (Slot_Catalogue slot in catalogue._slot_List)
        {
            if (slot.gameObject.activeSelf) line.Append(" " + Slot(slot));
        }
        Console.WriteLine(line.ToString());
        Console.WriteLine("new arrival " + (AppCatalogue._IsNewArrival ? "yes" : "no"));
    }

    public static void Prototype()
    {
        // Finds the prototype's root by type, because SS_Main is not reached through a static
        // instance.
        SS_Main main = UnityEngine.Object.FindObjectOfType<SS_Main>();
        SS_Stage stage = main._stage;
        SS_Slicer slicer = main._slicer;

        Console.WriteLine("corners right " + P(stage._PointPosition_Right) + " top " + P(stage._PointPosition_Top)
            + " left " + P(stage._PointPosition_Left) + " bottom " + P(stage._PointPosition_Bottom));
        // The speed ratio and Time.timeScale are both printed with two decimals.
        Console.WriteLine("slicer " + (slicer._IsOnMove ? "moving" : "waiting") + " at " + P(slicer._shootStartPoint._transform.position)
            + ", head " + P(slicer._Head._transform.position) + ", speed " + slicer._speedRatio.ToString("F2"));
        Console.WriteLine("timeScale " + Time.timeScale.ToString("F2"));
    }
}
