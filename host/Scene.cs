// Builds what the Unity editor held: the game scene and the prototype scene, their GameObjects
// and components, the fields set in the Inspector and the prefabs. Art is not rebuilt: materials,
// fonts and sounds are blank placeholders that carry a name.
using System.Collections.Generic;
using UnityEngine;

static class Scene
{
    /// <summary>
    /// Creates a named GameObject and hangs it under the parent's transform when one is given. With
    /// a null parent the object stays at the scene root, which is where every holder, controller
    /// and prefab root below is placed.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Makes the object as above and returns only the added T. Callers reach the GameObject through
    /// that component's gameObject or transform, as every builder here does.
    /// </summary>
    static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Builds a child holding a MeshFilter and a MeshRenderer and returns the renderer. Callers
    /// that also need the filter fetch it with GetComponent, as the Triangle prefab does. Shadows,
    /// lines and targets pass their own names in place of "Model".
    /// </summary>
    static MeshRenderer Model(Transform parent, string name = "Model")
    {
        GameObject go = Make(name, parent);
        go.AddComponent<MeshFilter>();
        return go.AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// Placeholder material that carries only its name.
    /// </summary>
    static Material Blank(string name) { return new Material { name = name }; }

    /// <summary>A button as NGUI has it: a UIButton with a box collider to take the touch.</summary>
    static UIButton Button(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        BoxCollider collider = go.AddComponent<BoxCollider>();
        // A trigger collider reports touches and overlaps without pushing any rigidbody, so
        // buttons never take part in the physics of the play area.
        collider.isTrigger = true;
        return go.AddComponent<UIButton>();
    }

    static UISprite Sprite(string name, Transform parent) { return Make<UISprite>(name, parent); }
    static UILabel Label(string name, Transform parent) { return Make<UILabel>(name, parent); }

    /// <summary>Top right, top left, bottom right, bottom left: each with a box collider child.</summary>
    static Wall[] Walls(Transform stage)
    {
        // The order of these names fixes the order of the returned array. Both builders map index
        // 0 to TopRight, 1 to TopLeft, 2 to BottomRight and 3 to BottomLeft, so reordering this
        // list swaps walls on the stage.
        string[] names = { "Wall_TopRight", "Wall_TopLeft", "Wall_BottomRight", "Wall_BottomLeft" };
        Wall[] walls = new Wall[4];
        for (int i = 0; i < 4; i++)
        {
            walls[i] = Make<Wall>(names[i], stage);
            // Cached transform fields are filled by hand here because no Inspector values are
            // loaded; every component built in this class follows the same pattern.
            walls[i]._transform = walls[i].transform;
            // Each wall keeps its BoxCollider on a separate child named "Collider", reached
            // through _transform_Collider, not on the wall object itself.
            walls[i]._transform_Collider = Make("Collider", walls[i].transform).transform;
            walls[i]._transform_Collider.gameObject.AddComponent<BoxCollider>();
        }
        return walls;
    }

    static MaterialHolder Materials()
    {
        // The holder sits at the scene root, and each of its nine source slots gets its own blank
        // material named for that slot.
        MaterialHolder holder = Make<MaterialHolder>("MaterialHolder", null);
        holder._source_Circle_HCL = Blank("Circle_HCL");
        holder._source_Circle_RGB = Blank("Circle_RGB");
        holder._source_Donut_HCL = Blank("Donut_HCL");
        holder._source_Donut_RGB = Blank("Donut_RGB");
        holder._source_Quad_HCL = Blank("Quad_HCL");
        holder._source_Quad_RGB = Blank("Quad_RGB");
        holder._source_Quad_Vertex = Blank("Quad_Vertex");
        holder._source_GradQuad_RGB = Blank("GradQuad_RGB");
        holder._source_GuidLine_RGB = Blank("GuideLine_RGB");
        return holder;
    }

    /// <summary>Ease-in and ease-out from 0 to 1.</summary>
    static void Curves()
    {
        CurveHolder_Imp holder = Make<CurveHolder_Imp>("CurveHolder", null);
        // Keyframe takes time, value, in-tangent and out-tangent. With slope 0 at the start and 2
        // at the end, the rising curve gives 0.25 at time 0.5. The falling-slope curve below swaps
        // the tangents and gives 0.75 at time 0.5. Both reach 1 at time 1.
        holder._curve_AcceleratedRising = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f));
        holder._curve_DeAcceleratedRising = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
    }

    /// <summary>The eight pooled prefabs, under an inactive root so that nothing finds them.</summary>
    static void Pool()
    {
        // The root is made inactive before any prefab is added, so each prefab is inactive in the
        // hierarchy from the moment it exists. Its components never run as live scene objects; the
        // pool only receives references to them.
        Transform prefabs = Make("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);

        Point point = Make<Point>("Point", prefabs);
        // Each prefab caches its own transform, and its model renderer sits on a child made by
        // Model.
        point._transform = point.transform;
        point._renderer_Model = Model(point.transform);

        Triangle triangle = Make<Triangle>("Triangle", prefabs);
        triangle._transform = triangle.transform;
        triangle._renderer = Model(triangle.transform);
        // The triangle needs the mesh filter as well as the renderer, and both come from the same
        // Model child. Its point list starts empty, not null.
        triangle._meshFilter = triangle._renderer.GetComponent<MeshFilter>();
        triangle._point_List = new List<Point>();

        CuttingEffect cutting = Make<CuttingEffect>("CuttingEffect", prefabs);
        cutting._transform = cutting.transform;
        cutting._renderer_Model = Model(cutting.transform);
        cutting._transform_Model = cutting._renderer_Model.transform;

        Ball ball = Make<Ball>("Ball", prefabs);
        ball._transform = ball.transform;
        // Ball and Enemy put the SphereCollider and Rigidbody on their root, so physics moves the
        // whole object. The model and shadow children each keep their own transform field.
        ball._collider = ball.gameObject.AddComponent<SphereCollider>();
        ball._rigidbody = ball.gameObject.AddComponent<Rigidbody>();
        ball._renderer_Model = Model(ball.transform);
        ball._transform_Model = ball._renderer_Model.transform;
        ball._renderer_Shadow = Model(ball.transform, "Shadow");
        ball._transform_Shadow = ball._renderer_Shadow.transform;

        Enemy enemy = Make<Enemy>("Enemy", prefabs);
        enemy._transform = enemy.transform;
        enemy._collider = enemy.gameObject.AddComponent<SphereCollider>();
        enemy._rigidbody = enemy.gameObject.AddComponent<Rigidbody>();
        enemy._renderer_Model = Model(enemy.transform);
        enemy._transform_Model = enemy._renderer_Model.transform;
        // The trail is a TrailRenderer on its own child rather than a mesh model.
        enemy._renderer_Trail = Make<TrailRenderer>("Trail", enemy.transform);
        enemy._transform_Trail = enemy._renderer_Trail.transform;
        enemy._renderer_Shadow = Model(enemy.transform, "Shadow");
        enemy._transform_Shadow = enemy._renderer_Shadow.transform;

        CreateEffect create = Make<CreateEffect>("CreateEffect", prefabs);
        create._transform = create.transform;
        create._renderer_Model = Model(create.transform);
        create._transform_Model = create._renderer_Model.transform;
        create._renderer_Shadow = Model(create.transform, "Shadow");
        create._transform_Shadow = create._renderer_Shadow.transform;

        BreakEffect breakEffect = Make<BreakEffect>("BreakEffect", prefabs);
        breakEffect._transform = breakEffect.transform;
        // BreakEffect gets a Rigidbody but no collider.
        breakEffect._rigidbody = breakEffect.gameObject.AddComponent<Rigidbody>();
        breakEffect._renderer_Model = Model(breakEffect.transform);
        breakEffect._transform_Model = breakEffect._renderer_Model.transform;

        // The SliceLine component lives on an object named "SliceEffect", and the pool stores it
        // in _prefab_SliceEffect below.
        SliceLine sliceLine = Make<SliceLine>("SliceEffect", prefabs);
        sliceLine._transform = sliceLine.transform;
        sliceLine._renderer_Model = Model(sliceLine.transform);
        sliceLine._transform_Model = sliceLine._renderer_Model.transform;

        // The pool sits active at the root and holds references to the eight inactive prefab
        // GameObjects built above.
        ObjectPool_Imp pool = Make<ObjectPool_Imp>("ObjectPool", null);
        pool._prefab_Point = point.gameObject;
        pool._prefab_Triangle = triangle.gameObject;
        pool._prefab_CuttingEffect = cutting.gameObject;
        pool._prefab_Ball = ball.gameObject;
        pool._prefab_Enemy = enemy.gameObject;
        pool._prefab_CreateEffect = create.gameObject;
        pool._prefab_BreakEffect = breakEffect.gameObject;
        pool._prefab_SliceEffect = sliceLine.gameObject;
    }

    static Camera MainCamera()
    {
        Camera camera = Make<Camera>("Main Camera", null);
        // The "MainCamera" tag makes this camera the one Camera.main returns.
        camera.gameObject.tag = "MainCamera";
        // When the camera renders orthographically, a size of 5 is the half-height, so the view
        // spans 10 units from top to bottom.
        camera.orthographicSize = 5f;
        // At z = -10 with no rotation, the camera looks along +z toward the XY play plane at z =
        // 0.
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    // ====================================================================================== //
    public static void BuildGame()
    {
        // The whole game scene is built in one pass, and references are wired by assigning fields
        // directly. Objects that other objects point to are created before the field that holds
        // them is set.
        Camera camera = MainCamera();
        // The camera controller rides on the Main Camera object itself and gets that camera in
        // _mainCamera. InGame_Imp receives it below as _cameras.
        CameraController_Imp cameras = camera.gameObject.AddComponent<CameraController_Imp>();
        cameras._mainCamera = camera;

        Materials();
        FontHolder fonts = Make<FontHolder>("FontHolder", null);
        // The fonts and sound clips are placeholders that carry only a name.
        fonts._font_English = new Font("English");
        fonts._font_Korean = new Font("Korean");
        Curves();

        SoundPlayer_Imp sound = Make<SoundPlayer_Imp>("SoundPlayer", null);
        // The AudioSource goes on the same object as SoundPlayer_Imp.
        sound.gameObject.AddComponent<AudioSource>();
        sound._sfx_Success = AudioClip.Create("Success");
        sound._sfx_GameOver = AudioClip.Create("GameOver");
        sound._sfx_Slice_01 = AudioClip.Create("Slice_01");
        sound._sfx_Slice_02 = AudioClip.Create("Slice_02");

        // These two objects are created with no fields set.
        Make<AppCatalogue>("AppCatalogue", null);
        Make<GiftizController>("GiftizController", null);
        Pool();

        // A second inactive root holds the GUI prefabs, for the same reason as the Prefabs root in
        // Pool. So far it holds only the label template.
        Transform guiPrefabs = Make("GUIPrefabs", null).transform;
        guiPrefabs.gameObject.SetActive(false);
        ObjectPool_GUI_Imp guiPool = Make<ObjectPool_GUI_Imp>("ObjectPool_GUI", null);
        guiPool._prefab_UILabel = Label("Label", guiPrefabs).gameObject;

        // Play
        InGame_Imp inGame = Make<InGame_Imp>("InGame", null);
        // The hierarchy nests InGame, then PlayManager, then Stage, EnemyGenerator and Slicer.
        // Each child is also stored in a field on its parent, so no lookup by name is needed.
        inGame._cameras = cameras;
        PlayManager play = Make<PlayManager>("PlayManager", inGame.transform);
        play._transform = play.transform;

        Stage stage = Make<Stage>("Stage", play.transform);
        stage._transform = stage.transform;
        // Walls returns the four walls in TopRight, TopLeft, BottomRight, BottomLeft order, and
        // that order matches these assignments.
        Wall[] walls = Walls(stage.transform);
        stage._wall_TopRight = walls[0];
        stage._wall_TopLeft = walls[1];
        stage._wall_BottomRight = walls[2];
        stage._wall_BottomLeft = walls[3];
        play._stage = stage;

        EnemyGenerator enemies = Make<EnemyGenerator>("EnemyGenerator", play.transform);
        enemies._transform = enemies.transform;
        play._enemyGenerator = enemies;

        Slicer slicer = Make<Slicer>("Slicer", play.transform);
        slicer._transform = slicer.transform;
        ControlGuideLine guide = Make<ControlGuideLine>("GuideLine", slicer.transform);
        // The line and the target each sit under their own holder transform. Show decides "shown"
        // or "hidden" from whether LineHolder is active, and reads the target position from
        // TargetHolder.
        guide._transform_LineHolder_1 = Make("LineHolder", guide.transform).transform;
        guide._renderer_Line_1 = Model(guide._transform_LineHolder_1, "Line");
        guide._transform_TargetHolder = Make("TargetHolder", guide.transform).transform;
        guide._renderer_TargetPosition = Model(guide._transform_TargetHolder, "Target");
        guide._transform_TargetPosition = guide._renderer_TargetPosition.transform;
        slicer._guideLine = guide;
        MoveLine moveLine = Make<MoveLine>("MoveLine", slicer.transform);
        moveLine._transform = moveLine.transform;
        moveLine._renderer_Model = Model(moveLine.transform);
        moveLine._transform_Model = moveLine._renderer_Model.transform;
        // The trigger BoxCollider goes on the Model child, not on the MoveLine root, so it moves
        // and scales with the model's transform.
        moveLine._collider = moveLine._renderer_Model.gameObject.AddComponent<BoxCollider>();
        moveLine._collider.isTrigger = true;
        slicer._moveLine = moveLine;
        play._slicer = slicer;
        inGame._playManager = play;

        // Main sits at the root and is linked to InGame.
        Main main = Make<Main>("Main", null);
        main._inGame = inGame;

        // UI Root is a plain object. The GUI, the popups and the debug interstitial are all built
        // under it.
        Transform ui = Make("UI Root", null).transform;
        BuildGUI(ui);
        BuildPopUps(ui);

        // Show reports the interstitial as "shown" whenever FindObjectOfType finds this component,
        // and in Unity that call only returns active objects.
        DebugInterstitial interstitial = Make<DebugInterstitial>("DebugInterstitial", ui);
        interstitial._texture_Frame = Sprite("Frame", interstitial.transform);
        interstitial._texture_Floor = Sprite("Floor", interstitial.transform);
        interstitial._button_Close = Button("Interstitial_Close", interstitial.transform);
        interstitial._label_Button_Close = Label("Label", interstitial._button_Close.transform);
    }

    /// <summary>
    /// T must derive from MenuButton. Its component is added to the same object as the UIButton and
    /// trigger collider, then linked to that button through _button.
    /// </summary>
    static T MenuButton<T>(string name, Transform parent) where T : MenuButton
    {
        UIButton button = Button(name, parent);
        T menu = button.gameObject.AddComponent<T>();
        menu._button = button;
        return menu;
    }

    static void BuildGUI(Transform ui)
    {
        // Show lists only the buttons whose direct parent carries a GUIController. The four menu
        // buttons, Catalogue and Share are direct children here, while Button_Giftiz sits under
        // Giftiz and is not listed.
        GUIController_Imp gui = Make<GUIController_Imp>("GUIController", ui);

        MenuButton_HowToPlay howToPlay = MenuButton<MenuButton_HowToPlay>("Button_HowToPlay", gui.transform);
        howToPlay._texture_Wall = Sprite("Wall", howToPlay.transform);
        howToPlay._texture_Floor = Sprite("Floor", howToPlay.transform);
        howToPlay._texture_Icon = Sprite("Icon", howToPlay.transform);
        gui._howToPlay = howToPlay;

        MenuButton_Achievement achievement = MenuButton<MenuButton_Achievement>("Button_Achievement", gui.transform);
        achievement._texture_Wall = Sprite("Wall", achievement.transform);
        achievement._texture_Floor = Sprite("Floor", achievement.transform);
        achievement._texture_Icon = Sprite("Icon", achievement.transform);
        gui._achievement = achievement;

        MenuButton_Leaderboard leaderboard = MenuButton<MenuButton_Leaderboard>("Button_Leaderboard", gui.transform);
        leaderboard._texture_Wall = Sprite("Wall", leaderboard.transform);
        leaderboard._texture_Floor = Sprite("Floor", leaderboard.transform);
        leaderboard._texture_Icon = Sprite("Icon", leaderboard.transform);
        gui._leaderboard = leaderboard;

        MenuButton_Pause pause = MenuButton<MenuButton_Pause>("Button_Pause", gui.transform);
        pause._texture_Wall = Sprite("Wall", pause.transform);
        pause._texture_Floor = Sprite("Floor", pause.transform);
        // Unlike the other menu buttons, Pause has two icon sprites.
        pause._texture_Icon_1 = Sprite("Icon_1", pause.transform);
        pause._texture_Icon_2 = Sprite("Icon_2", pause.transform);
        gui._pause = pause;

        gui._button_Catalogue = Button("Button_Catalogue", gui.transform);
        gui._button_Share = Button("Button_Share", gui.transform);
        gui._label_Score = Label("Label_Score", gui.transform);
        gui._label_Best = Label("Label_Best", gui.transform);

        GUI_TimeRemains timeRemains = Make<GUI_TimeRemains>("TimeRemains", gui.transform);
        timeRemains._label_Value = Label("Value", timeRemains.transform);
        gui._timeRemains = timeRemains;

        GUI_Giftiz giftiz = Make<GUI_Giftiz>("Giftiz", gui.transform);
        giftiz._button = Button("Button_Giftiz", giftiz.transform);
        giftiz._texture_Button = Sprite("Logo", giftiz._button.transform);
        // The tweener sits on the logo sprite's object, not on the button.
        giftiz._tweener = giftiz._texture_Button.gameObject.AddComponent<UITweener>();
        gui._giftiz = giftiz;
    }

    static void BuildPopUps(Transform ui)
    {
        PopUpController_Imp popUps = Make<PopUpController_Imp>("PopUpController", ui);
        // Show prints this cover's alpha only while a popup is current.
        popUps._texture_Cover = Sprite("Cover", popUps.transform);

        PopUp_Pause pause = Make<PopUp_Pause>("PopUp_Pause", popUps.transform);
        pause._texture_Body = Sprite("Body", pause.transform);
        pause._texture_Frame = Sprite("Frame", pause.transform);
        pause._texture_Icon = Sprite("Icon", pause.transform);
        pause._button_Resume = Button("Pause_Resume", pause.transform);
        popUps._pause = pause;

        HowToPlay howToPlay = Make<HowToPlay>("PopUp_HowToPlay", popUps.transform);
        howToPlay._texture_Body = Sprite("Body", howToPlay.transform);
        howToPlay._texture_Frame = Sprite("Frame", howToPlay.transform);
        howToPlay._label_Title = Label("Title", howToPlay.transform);
        howToPlay._button_Next = Button("HowToPlay_Next", howToPlay.transform);
        // The initializer is a child of the HowToPlay popup. Each of its sprite lists starts
        // empty, not null, and is filled below.
        HowToPlay_Initializer initializer = Make<HowToPlay_Initializer>("Initializer", howToPlay.transform);
        initializer._texture_Stage_List = new List<UIBasicSprite>();
        initializer._texture_SlicedTriangle_List = new List<UIBasicSprite>();
        initializer._texture_Cover_List = new List<UIBasicSprite>();
        initializer._texture_PlayerBall_List = new List<UIBasicSprite>();
        initializer._texture_GuideLine_List = new List<UIBasicSprite>();
        initializer._texture_MoveLine_List = new List<UIBasicSprite>();
        initializer._texture_Enemy_List = new List<UIBasicSprite>();
        initializer._label_Guide = new List<UILabel>();
        howToPlay._phase_List = new List<GameObject>();
        // The loop makes Page_1 to Page_5. Each page gets a Guide label plus Stage, PlayerBall,
        // GuideLine and Enemy sprites, so each of those lists ends with five entries, where index
        // i belongs to page i + 1.
        for (int i = 1; i <= 5; i++)
        {
            GameObject page = Make("Page_" + i, howToPlay.transform);
            initializer._label_Guide.Add(Label("Guide", page.transform));
            initializer._texture_Stage_List.Add(Sprite("Stage", page.transform));
            initializer._texture_PlayerBall_List.Add(Sprite("PlayerBall", page.transform));
            initializer._texture_GuideLine_List.Add(Sprite("GuideLine", page.transform));
            initializer._texture_Enemy_List.Add(Sprite("Enemy", page.transform));
            howToPlay._phase_List.Add(page);
        }
        // Index 1 is Page_2 and index 4 is Page_5. The SlicedTriangle and MoveLine lists get one
        // entry each from Page_2, and the Cover list gets one from Page_5.
        initializer._texture_SlicedTriangle_List.Add(Sprite("SlicedTriangle", howToPlay._phase_List[1].transform));
        initializer._texture_MoveLine_List.Add(Sprite("MoveLine", howToPlay._phase_List[1].transform));
        initializer._texture_Cover_List.Add(Sprite("Cover", howToPlay._phase_List[4].transform));
        howToPlay._initializer = initializer;
        popUps._howToPlay = howToPlay;

        popUps._catalogue = Catalogue(popUps.transform);
    }

    static Slot_Catalogue Slot(string name, Transform parent)
    {
        UIButton button = Button(name, parent);
        // The slot component and a UIDragScrollView share the button's object, so a drag that
        // starts on a slot can reach the scroll view.
        Slot_Catalogue slot = button.gameObject.AddComponent<Slot_Catalogue>();
        button.gameObject.AddComponent<UIDragScrollView>();
        slot._transform = slot.transform;
        slot._button = button;
        slot._texture_Frame = Sprite("Frame", slot.transform);
        // The icon is a UITexture, while the frame and state markers are sprites.
        slot._texture_Icon = Make<UITexture>("Icon", slot.transform);
        slot._label_Title = Label("Title", slot.transform);
        slot._label_Description = Label("Description", slot.transform);
        slot._label_Date = Label("Date", slot.transform);
        slot._label_State = Label("State", slot.transform);
        // Show reports "installed" whenever the State label is inactive, whatever this sprite
        // shows.
        slot._texture_State = Sprite("Installed", slot.transform);
        slot._tweener_State = slot._label_State.gameObject.AddComponent<UITweener>();
        return slot;
    }

    static PopUp_Catalogue Catalogue(Transform parent)
    {
        PopUp_Catalogue catalogue = Make<PopUp_Catalogue>("PopUp_Catalogue", parent);
        // Short alias for the catalogue's transform, which parents most of the parts below.
        Transform t = catalogue.transform;
        catalogue._texture_Body = Sprite("Body", t);
        catalogue._texture_Frame = Sprite("Frame", t);
        catalogue._texture_Wall = Sprite("Wall", t);
        catalogue._texture_Floor = Sprite("Floor", t);
        catalogue._texture_Line = Sprite("Line", t);
        catalogue._label_Title = Label("Title", t);

        // The Popular and Recent buttons each get a label and a "Selected" sprite as children. The
        // Close button gets only a label.
        catalogue._button_Popular = Button("Catalogue_Popular", t);
        catalogue._label_Popular = Label("Label", catalogue._button_Popular.transform);
        catalogue._texture_Button_Popular = Sprite("Selected", catalogue._button_Popular.transform);
        catalogue._button_Recent = Button("Catalogue_Recent", t);
        catalogue._label_Recent = Label("Label", catalogue._button_Recent.transform);
        catalogue._texture_Button_Recent = Sprite("Selected", catalogue._button_Recent.transform);
        catalogue._button_Close = Button("Catalogue_Close", t);
        catalogue._label_Close = Label("Label", catalogue._button_Close.transform);

        catalogue._label_Loading = Label("Loading", t);
        // The three spinner figures hang under one Spinner transform. While it is active, Show
        // prints its z rotation in place of the slots.
        catalogue._transform_Loading = Make("Spinner", t).transform;
        catalogue._texture_Loading_1 = Sprite("Figure_1", catalogue._transform_Loading);
        catalogue._texture_Loading_2 = Sprite("Figure_2", catalogue._transform_Loading);
        catalogue._texture_Loading_3 = Sprite("Figure_3", catalogue._transform_Loading);

        // The most recent slot is built directly under the catalogue, apart from the grid, and
        // Show lists it first.
        catalogue._slot_MostRecent = Slot("Slot_MostRecent", t);
        catalogue._scrollPanel = Make<UIPanel>("ScrollPanel", t);
        // The scroll view shares the panel's object, and the grid is a child of that panel.
        catalogue._scrollView = catalogue._scrollPanel.gameObject.AddComponent<UIScrollView>();
        catalogue._grid = Make<UIGrid>("Grid", catalogue._scrollPanel.transform);

        // A third inactive root holds the slot template stored in _prefab_Slot, apart from the
        // live slots.
        Transform prefabs = Make("CataloguePrefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        catalogue._prefab_Slot = Slot("Slot", prefabs).gameObject;
        return catalogue;
    }

    // ====================================================================================== //
    public static void BuildPrototype()
    {
        // The prototype shares the camera, materials, curves and pool with the game scene but has
        // no fonts, sound or UI. Its play objects are the SS_ classes.
        Camera camera = MainCamera();
        Materials();
        Curves();
        Pool();

        SS_Main main = Make<SS_Main>("SS_Main", null);
        main._transform = main.transform;
        main._camera = camera;

        SS_Stage stage = Make<SS_Stage>("SS_Stage", main.transform);
        stage._transform = stage.transform;
        // The same wall order as in BuildGame maps index 0 to 3 onto the four corner fields.
        Wall[] walls = Walls(stage.transform);
        stage._wall_TopRight = walls[0];
        stage._wall_TopLeft = walls[1];
        stage._wall_BottomRight = walls[2];
        stage._wall_BottomLeft = walls[3];
        main._stage = stage;

        SS_Slicer slicer = Make<SS_Slicer>("SS_Slicer", main.transform);
        slicer._transform = slicer.transform;
        // The head ball is a child of the slicer. It has the same collider, rigidbody and model
        // layout as the Ball prefab, but no shadow.
        SS_Ball ball = Make<SS_Ball>("SS_Ball", slicer.transform);
        ball._transform = ball.transform;
        ball._collider = ball.gameObject.AddComponent<SphereCollider>();
        ball._rigidbody = ball.gameObject.AddComponent<Rigidbody>();
        ball._renderer_Model = Model(ball.transform);
        ball._transform_Model = ball._renderer_Model.transform;
        slicer._Head = ball;
        SS_MoveLine moveLine = Make<SS_MoveLine>("SS_MoveLine", slicer.transform);
        moveLine._transform = moveLine.transform;
        moveLine._renderer_Model = Model(moveLine.transform);
        moveLine._transform_Model = moveLine._renderer_Model.transform;
        moveLine._collider = moveLine._renderer_Model.gameObject.AddComponent<BoxCollider>();
        moveLine._collider.isTrigger = true;
        slicer._moveLine = moveLine;
        main._slicer = slicer;

        // The two enemies are plain mesh models at fixed spots on the z = 0 plane, not Enemy
        // components.
        main._enemy_1 = Model(main.transform, "Enemy_1");
        main._enemy_1.transform.position = new Vector3(-1.5f, 1f, 0f);
        main._enemy_2 = Model(main.transform, "Enemy_2");
        main._enemy_2.transform.position = new Vector3(1f, -1.5f, 0f);
    }
}
