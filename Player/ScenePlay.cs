// Stand-in for the play scene (ScPlay): the world, its managers, its prefabs and its UI, built in code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The tag that NPCMgr looks each facility code (1..51) up by.
    static readonly string[] FacilityTags = {
        "LOBBY_TAG", "ELEV_TAG", "FLOOR_TAG", "HOTELROOM2_TAG", "CAPSULE1_TAG", "OFFICE2_TAG", "OFFICE3_TAG", "CANDY1_TAG",
        "COMBINI2_TAG", "COMBINI4_TAG", "CAFE2_TAG", "CAFE4_TAG", "FASTFOOD4_TAG", "RESTORANT2_TAG", "RESTORANT3_TAG",
        "RESTORANT4_TAG", "CLOTH2_TAG", "ARCADE4_TAG", "SUITROOM4_TAG", "FASHION2_TAG", "CLOTH4_TAG", "JAPANESE2_TAG",
        "BOOKSTORE2_TAG", "GAME4_TAG", "BANK4_TAG", "RECORDS4_TAG", "THEATER4_TAG", "GYM4_TAG", "ELECTROSHOP4_TAG", "SUB4_TAG",
        "DRUG2_TAG", "DRUG4_TAG", "DENTAL2_TAG", "HOSPITAL2_TAG", "CLEAN1_TAG", "CLEAN2_TAG", "CLEAN3_TAG", "CLEAN4_TAG",
        "SECURITY1_TAG", "SECURITY2_TAG", "SECURITY3_TAG", "SECURITY4_TAG", "LOUNGE1_TAG", "TOILET1_TAG", "VENDING1_TAG",
        "AQUARIUM4_TAG", "BILLBOARD4_TAG", "CASINO4_TAG", "ATM1_TAG", "FASTFOOD2_TAG", "ELECTRO2_TAG" };

    /// <summary>
    /// Wraps one table name in a one-element list, the form every DataFiles field here is filled
    /// with.
    /// </summary>
    static List<string> Files(string name) { return new List<string> { name }; }

    // A root object, inactive until the scene is set up, that carries one of the project's components.
    static GameObject Mgr<T>(string name, out T comp) where T : Component
    {
        // The object is built inactive and the component added to it while it is off; each caller
        // then either switches it on itself, as with CubeManager, or hands it to the wake list.
        GameObject go = Obj(name, null, false);
        comp = go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// Overload for managers that need no fields set: the component is discarded and only its
    /// object is returned, ready for the wake list.
    /// </summary>
    static GameObject Mgr<T>(string name) where T : Component { T comp; return Mgr(name, out comp); }

    /// <summary>
    /// Builds the play scene in three stages: prefab templates made with CreatePrefab, then the
    /// world and UI objects, then the managers with their references filled in. Each manager root
    /// and the camera and canvas are collected in wake and switched on only by the closing loop, so
    /// none of them wakes while the objects it needs are still unbuilt. Objects created with false
    /// as their last argument stay inactive after that loop, for the game code to open.
    /// </summary>
    static void BuildPlay()
    {
        // Roots that the final loop activates, in the order they were added here; that order is
        // the order their components start.
        var wake = new List<GameObject>();

        // Facility table first: the building prefabs take their size from it.
        CubeManager cubeMgr;
        GameObject cubeMgrObj = Mgr("CubeManager", out cubeMgr);
        cubeMgr.FacilityDataFiles = Files(FacilityTable);
        // Activated at once instead of through wake, so its table is in place before
        // BuildingPrefab asks it for each code below; any code the table does not return falls
        // back to a 1 by 1 building.
        cubeMgrObj.SetActive(true);

        // Prefabs.
        GameObject coin = GameObject.CreatePrefab("GetIcon");
        // The Icon array order is fixed by these three children: Gold, then Exp, then Clean.
        coin.AddComponent<GetGoldAnim>().Icon = new[] {
            Add<SpriteRenderer>("Gold", coin.transform).gameObject, Add<SpriteRenderer>("Exp", coin.transform).gameObject,
            Add<SpriteRenderer>("Clean", coin.transform).gameObject };

        GameObject cloud = GameObject.CreatePrefab("Cloud");
        // NPCCtrl spawns each cloud at this position: in front of the facades (z -2.5..-1.5), so a tap reaches it.
        cloud.transform.position = new Vector3(0, 0, -3);
        cloud.AddComponent<Animator>();
        // A thin 1.5 by 1.5 by 0.2 collider, so the cloud can be hit while standing in front of
        // the facades.
        cloud.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.2f);
        CloudMsgBig cloudMsg = cloud.AddComponent<CloudMsgBig>();
        // The same coin template is given to both the cloud and NPCCtrl, so both spawn the same
        // icon.
        cloudMsg.GetIcon = coin;
        cloudMsg.CloudIcon = Add<SpriteRenderer>("CloudIcon", cloud.transform).gameObject;

        var buildings = new GameObject[FacilityTags.Length];
        // One prefab per facility code: buildings[0] is code 1 and the last entry is code 51, the
        // same indexing as FacilityTags, so BuildingCube[code - 1] finds the building of a code.
        for (int code = 1; code <= buildings.Length; code++) buildings[code - 1] = BuildingPrefab(code);

        GameObject cubeObj = GameObject.CreatePrefab("Cube");
        cubeObj.AddComponent<MeshRenderer>();
        // A 2 by 2 footprint, the same as the hitbox BuildingPrefab gives a facility one cell wide
        // and one high.
        cubeObj.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        cubeObj.AddComponent<CubeData>().BuildingCube = buildings;

        GameObject selectLine = GameObject.CreatePrefab("SelectLine");
        // The EVENT_PANEL tag is what the show command looks for when it lists each outline with
        // the x y that a tap command needs.
        selectLine.tag = "EVENT_PANEL";
        selectLine.AddComponent<BoxCollider>();
        BuildingCtrl lineCtrl = selectLine.AddComponent<BuildingCtrl>();
        lineCtrl.SelectLine = new Transform[8];
        string[] lineNames = { "SelectLine1", "SelectLine2", "SelectLine3", "SelectLine4", "SelectLinea", "SelectLineb", "SelectLinec", "SelectLined" };
        // Eight marker children in this fixed order: entries 0 to 3 are SelectLine1 to SelectLine4
        // and entries 4 to 7 are SelectLinea to SelectLined.
        for (int i = 0; i < 8; i++) lineCtrl.SelectLine[i] = Obj(lineNames[i], selectLine.transform).transform;

        GameObject npc = GameObject.CreatePrefab("NPC");
        npc.tag = "NPC";
        GameObject npcMan = Add<SpriteRenderer>("NPCMan", npc.transform).gameObject;
        NPCCtrl npcCtrl = npc.AddComponent<NPCCtrl>();
        // NPCCtrl and NPCAnim both drive this one sprite child.
        npcCtrl.NPCMan = npcMan;
        npcCtrl.Cloud = cloud;
        npcCtrl.GetIcon = coin;
        NPCAnim npcAnim = npc.AddComponent<NPCAnim>();
        npcAnim.NPCMan = npcMan;
        npcAnim.npcSprite = new Sprite[17];

        var fires = new GameObject[4];
        for (int i = 0; i < fires.Length; i++)
        {
            // Fire1 to Fire4, tagged FIRE; the array is handed to CalamityEventMgr as its Fire
            // prefabs.
            fires[i] = GameObject.CreatePrefab("Fire" + (i + 1));
            fires[i].tag = "FIRE";
            fires[i].AddComponent<SpriteRenderer>();
        }

        GameObject listItem = GameObject.CreatePrefab("ListItem");
        // A Toggle on the same object means a call command aimed at BuildItemData flips it before
        // the listener runs, as a tap on the row would.
        listItem.AddComponent<Toggle>();
        BuildItemData item = listItem.AddComponent<BuildItemData>();
        item.textBuildName = Txt("textBuildName", listItem.transform);
        item.textBuildDesc = Txt("textBuildDesc", listItem.transform);
        item.textBuildCost = Txt("textBuildCost", listItem.transform);
        item.Available = Txt("Available", listItem.transform);
        item.BuildTime = Txt("BuildTime", listItem.transform);
        item.ShopImg = Img("ShopImg", listItem.transform).gameObject;
        // Two Image children, both named GoldTypeImg, form the GoldTypeImg array.
        item.GoldTypeImg = Many<Image>("GoldTypeImg", 2, listItem.transform);

        GameObject questItemPre = GameObject.CreatePrefab("QuestItem");
        // Carries a Toggle for the same reason as the list item: a call to QuestItem flips it
        // first.
        questItemPre.AddComponent<Toggle>();
        QuestItem questItem = questItemPre.AddComponent<QuestItem>();
        questItem.Title = Txt("Title", questItemPre.transform);
        questItem.Msg = Txt("Msg", questItemPre.transform);
        questItem.GuageText = Txt("GuageText", questItemPre.transform);
        questItem.Guage = Img("Guage", questItemPre.transform);
        questItem.FaceImg = Img("FaceImg", questItemPre.transform).gameObject;
        // An inactive Animator child stands for the quest row's cloud.
        questItem.Cloud = Add<Animator>("Cloud", questItemPre.transform, false).gameObject;

        GameObject unlockItem = GameObject.CreatePrefab("UnlockItem");
        UnlockItemData unlock = unlockItem.AddComponent<UnlockItemData>();
        unlock.textName = Txt("textName", unlockItem.transform);
        unlock.textDesc = Txt("textDesc", unlockItem.transform);
        unlock.img = Img("img", unlockItem.transform).gameObject;

        GameObject report = GameObject.CreatePrefab("Report");
        report.AddComponent<RectTransform>();
        // This template and the canvas are handed together to ReportAlarm further down.
        report.AddComponent<Report>().Textmsg = Txt("Textmsg", report.transform);

        // An empty effect template; only ExpansionMenu receives it, as ConObjEff.
        GameObject conEffect = GameObject.CreatePrefab("ConObjEff");

        // The world: camera, light, screen filter, trains.
        GameObject cam = Obj("Main Camera", null, false);
        // The MainCamera tag is how Camera.main finds this camera; the tap command needs that and
        // the TouchLast added below.
        cam.tag = "MainCamera";
        // At z -100 it stands in front of everything built near z 0, the clouds at -3 included, so
        // the tap command's WorldToScreenPoint maps grid points onto the screen.
        cam.transform.position = new Vector3(14, 19, -100);
        cam.AddComponent<Camera>();
        cam.AddComponent<TouchLast>();
        // The camera object stays inactive until the wake loop switches it on.
        wake.Add(cam);

        // The light and the screen filter are created active and are both handed to TimeMgr below.
        Light light = Obj("Directional Light").AddComponent<Light>();
        GameObject screenFilter = Obj("ScreenFilter");
        screenFilter.AddComponent<MeshRenderer>();

        TrainMgr trainMgr;
        wake.Add(Mgr("TrainMgr", out trainMgr));
        trainMgr.Train = Objs("Train", 2, trainMgr.transform);
        // Turned round, so that TrainMgr's Translate along local x runs each train the way it should.
        trainMgr.Train[0].transform.position = new Vector3(-60, -7.5f, 2);
        // The two trains start far apart on x, at -60 and 100, and on different depths, z 2 and 4,
        // at the same height.
        trainMgr.Train[1].transform.position = new Vector3(100, -7.5f, 4);
        foreach (GameObject train in trainMgr.Train) train.transform.rotation = Quaternion.Euler(0, 180, 0);

        // The UI.
        GameObject canvasObj = MakeCanvas(false);
        Transform ui = canvasObj.transform;
        wake.Add(canvasObj);

        // One sound object shared by OptionMenu as CoinPref and by UserInfo as CoinSound.
        GameObject coinSound = Obj("CoinSound", ui);
        coinSound.AddComponent<AudioSource>();
        GameObject blackC = Img("BlackC", ui, false).gameObject;
        GameObject blackBGUI = Img("BlackBGUI", ui, false).gameObject;
        GameObject msgBg = Img("MsgBg", ui, false).gameObject;
        GameObject backPanel = Img("BackPanel", ui, false).gameObject;
        GameObject backPanel2 = Img("BackPanel2", ui, false).gameObject;
        // Four inactive shop panels, shared by TutorialMgr and WorldMgr.
        GameObject[] shopPanels = Objs("ShopPanel", 4, ui, false);
        // The cancel button is referenced by InfoMenu, WorldMgr and BackKeyMgr, so all three act
        // on one object.
        GameObject cancelBuildBtn = Btn("CancelBuildBtn", ui, false);

        // The HUD.
        GameObject hud = Obj("HUD", ui);
        Text timeText = Txt("TimeText", hud.transform);
        GameObject nightVision = Img("NightVision", ui, false).gameObject;
        // Four HUD images that WorldMgr receives as BBtnImgBG.
        Image[] bBtnImgBG = Many<Image>("BBtnImgBG", 4, hud.transform);
        GameObject qBtn = Btn("QBtn", hud.transform, false);
        Text qBtnText = Txt("QBtntext", qBtn.transform);

        HappyPanel happy = Add<HappyPanel>("HappyPanel", hud.transform);
        happy.HappyIcon = Img("HappyIcon", happy.transform).gameObject;
        happy.HappyIcon_press = Img("HappyIcon_press", happy.transform).gameObject;
        // Both tip panels come from TipPanel, which builds them inactive with their own icon and
        // texts.
        happy.PanelTips = TipPanel("PanelTips", happy.transform);
        happy.PanelTip_press = TipPanel("PanelTip_press", happy.transform);
        happy.CloseBtn = Btn("CloseBtn", happy.transform, false);

        // Info menu (tagged INFOMENU) and its background.
        GameObject infoBG = Img("InfoMenuBG", ui, false).gameObject;
        InfoMenu info = Add<InfoMenu>("InfoMenu", ui, false);
        // The INFOMENU tag lets other code find this menu by tag.
        info.gameObject.tag = "INFOMENU";
        Transform it = info.transform;
        info.Title = Txt("Title", it);
        info.Msg = Txt("Msg", it);
        info.NowLV = Txt("NowLV", it);
        info.ShopImg = Img("ShopImg", it).gameObject;
        info.InfoSlot_icon = Objs("InfoSlot_icon", 4, it);
        // The four icon slots are plain objects, each given an Image afterwards; the text slots
        // are Text components created directly.
        foreach (GameObject icon in info.InfoSlot_icon) icon.AddComponent<Image>();
        info.InfoSlot_text = Many<Text>("InfoSlot_text", 4, it);
        // infoBG is shared: InfoMenu, LobbyMenu and MenuInfo all use it as their background.
        info.BlackBG = infoBG;
        // The clean gauge group starts inactive, so its gauge and text are hidden along with it.
        info.CleanGauge = Obj("CleanGauge", it, false);
        info.gauge = Img("gauge", info.CleanGauge.transform);
        info.gaugeText = Txt("gaugeText", info.CleanGauge.transform);
        info.CleanBtn = Btn("CleanBtn", it, false);
        info.CleanCostText = Txt("CleanCostText", info.CleanBtn.transform);
        info.LevelUpBtn = Btn("LevelUpBtn", it);
        info.RankReq = Txt("RankReq", info.LevelUpBtn.transform);
        info.LvUpGold = Txt("LvUpGold", info.LevelUpBtn.transform);
        info.LevelUpNoBtn = Btn("LevelUpNoBtn", it, false);
        info.RankReqNo = Txt("RankReqNo", info.LevelUpNoBtn.transform);
        info.LvUpGold_no = Txt("LvUpGold_no", info.LevelUpNoBtn.transform);
        info.LevelUpNoIMG = Img("LevelUpNoIMG", it, false).gameObject;
        info.LevelUpMaxImg = Img("LevelUpMaxImg", it).gameObject;
        info.ExpenBtn = Btn("ExpenBtn", it, false);
        info.RemoveBtn = Btn("RemoveBtn", it);
        info.CancelBuildBtn = cancelBuildBtn;

        // Build list (the shop); its ShopMgr stays active while the list is closed.
        GameObject buildList = Obj("BuildList", ui, false);
        Transform bt = buildList.transform;
        // Only ShopMgr sits on the canvas; its texts and install button are children of the closed
        // BuildList.
        ShopMgr shop = Add<ShopMgr>("ShopMgr", ui);
        shop.commerceText = Txt("commerceText", bt);
        shop.desctext = Txt("desctext", bt);
        shop.BUILDTITLE = Txt("BUILDTITLE", bt).gameObject;
        shop.buildtext = Txt("buildtext", bt);
        shop.AVAILTITLE = Txt("AVAILTITLE", bt).gameObject;
        shop.availtext = Txt("availtext", bt);
        shop.InstallBtn = Btn("InstallBtn", bt, false);
        // Six tab toggles, handed to WorldMgr one by one as ShopTap1 to ShopTap6.
        GameObject[] shopTaps = Toggles("ShopTap", 6, bt);
        GameObject scrollContents = Obj("Content", bt);
        scrollContents.AddComponent<RectTransform>();
        // The ToggleGroup on Content goes to WorldMgr as scrollContents, along with the ListItem
        // template whose rows carry Toggles.
        scrollContents.AddComponent<ToggleGroup>();

        // Quest panel, its list and dialogs.
        GameObject questPanel = Obj("QuestPanel", ui);
        questPanel.AddComponent<RectTransform>();
        GameObject qList = Obj("QList", questPanel.transform);
        qList.AddComponent<RectTransform>();
        // QList plays the same role for quest rows: QuestMgr gets it with the QuestItem template.
        qList.AddComponent<ToggleGroup>();
        GameObject questPanelBack = Img("QuestPanelBack", ui, false).gameObject;
        GameObject questBG = Img("QuestBG", ui, false).gameObject;

        QuestStartUI qStart = Add<QuestStartUI>("QuestStartUI", ui, false);
        qStart.Name = Txt("Name", qStart.transform);
        qStart.Face = Img("Face", qStart.transform);
        qStart.Msg = Txt("Msg", qStart.transform);
        qStart.Reward = Txt("Reward", qStart.transform);
        // The quest start dialog uses the QuestBG image as its backdrop.
        qStart.BlackBG = questBG;
        qStart.goldobj = Img("goldobj", qStart.transform, false).gameObject;
        qStart.cashobj = Img("cashobj", qStart.transform, false).gameObject;
        qStart.expobj = Img("expobj", qStart.transform, false).gameObject;

        QuestEndUI qEnd = Add<QuestEndUI>("QuestEndUI", ui, false);
        qEnd.Msg = Txt("Msg", qEnd.transform);
        qEnd.Money = Txt("Money", qEnd.transform);
        qEnd.Face = Img("Face", qEnd.transform);
        qEnd.gold = Img("gold", qEnd.transform, false).gameObject;
        qEnd.cash = Img("cash", qEnd.transform, false).gameObject;
        qEnd.exp = Img("exp", qEnd.transform, false).gameObject;
        qEnd.build = Img("build", qEnd.transform, false).gameObject;
        qEnd.namecard = Img("namecard", qEnd.transform, false).gameObject;

        // Daily settlement.
        GameObject calBG = Img("CalculateBG", ui, false).gameObject;
        CalculateMenu calcul = Add<CalculateMenu>("CalculateMenu", ui, false);
        // The settlement menu's backdrop is its own CalculateBG image.
        calcul.BGImg = calBG;
        calcul.Profit = Txt("Profit", calcul.transform);
        calcul.Cost = Txt("Cost", calcul.transform);
        calcul.Total = Txt("Total", calcul.transform);
        calcul.daytext = Txt("daytext", calcul.transform, false).gameObject;
        calcul.monthtext = Txt("monthtext", calcul.transform, false).gameObject;
        calcul.AcpMsg = Txt("AcpMsg", calcul.transform).gameObject;

        // Area expansion.
        ExpansionMenu expand = Add<ExpansionMenu>("ExpansionMenu", ui, false);
        Transform et = expand.transform;
        expand.BGImg = blackBGUI;
        // Five inactive EXBG and EXBG_Pos objects, four inactive check icons and four active lock
        // icons.
        expand.EXBG = Objs("EXBG", 5, et, false);
        expand.EXBG_Pos = Objs("EXBG_Pos", 5, et, false);
        expand.CheckIcon = Objs("CheckIcon", 4, et, false);
        expand.LockIcon = Objs("LockIcon", 4, et);
        expand.Goldtext = Txt("Goldtext", et);
        expand.Cashtext = Txt("Cashtext", et);
        expand.LimitRanktext = Txt("LimitRanktext", et);
        expand.GoldBuyBtn = Btn("GoldBuyBtn", et);
        expand.CashBuyBtn = Btn("CashBuyBtn", et);
        expand.LockBtn = Btn("LockBtn", et);
        expand.LockCashBtn = Btn("LockCashBtn", et, false);
        expand.ConBG = Img("ConBG", ui, false).gameObject;
        expand.ConObjEff = conEffect;
        expand.canvas = canvasObj;
        // InfoMenu, LobbyMenu and WorldMgr all point at this one expansion menu.
        info.Expand = expand.gameObject;
        LobbyMenu lobby = Add<LobbyMenu>("LobbyMenu", ui, false);
        lobby.Title = Txt("Title", lobby.transform);
        lobby.Msg = Txt("Msg", lobby.transform);
        lobby.ShopImg = Img("ShopImg", lobby.transform).gameObject;
        lobby.Expand = expand.gameObject;
        lobby.BGobj = infoBG;

        // Options, their language tab and the language menu.
        LanguageMenu langMenu = Add<LanguageMenu>("LanguageMenu", ui, false);
        // Fifteen label texts for the language menu.
        langMenu.Langtext = Many<Text>("Langtext", 15, langMenu.transform);

        OptionMenu option = Add<OptionMenu>("OptionMenu", ui, false);
        Transform ot = option.transform;
        // Both volumes start at 1 before the sliders are wired.
        option.bgmvol = option.sfxvol = 1f;
        option.MusicVol = Add<Slider>("MusicVol", ot);
        option.FXVol = Add<Slider>("FXVol", ot);
        // Each slider change calls SetVolume or SetFX; the changed value itself is discarded by
        // the listener.
        option.MusicVol.onValueChanged.AddListener(v => option.SetVolume());
        option.FXVol.onValueChanged.AddListener(v => option.SetFX());
        option.CoinPref = coinSound;
        option.CloudSaveString = Txt("CloudSaveString", ot);
        option.CloudUserInfo = Txt("CloudUserInfo", ot);
        option.googleName = Txt("googleName", ot);
        option.BuildingName = Txt("BuildingName", ot);
        option.GoogleFaceImg = Add<SpriteRenderer>("GoogleFaceImg", ot).gameObject;
        option.LanguMenu = langMenu.gameObject;
        option.TabBtn = Toggles("TabBtn", 4, ot);
        option.TabMenu = Objs("TabMenu", 4, ot, false);
        // The fourth tab is renamed OptionLang and gets the seven language toggles; the menu
        // labels keyed 'l' below are placed under it.
        option.TabMenu[3].name = "OptionLang";
        option.TabMenu[3].AddComponent<OptionLang>().Lang = Toggles("Lang", 7, option.TabMenu[3].transform);

        GameObject cashShopObj = Obj("CashShop", ui, false);
        cashShopObj.AddComponent<CashShop>();

        // The tutorial's talk, the pop-up over a tapped facility, the test modal window's panels.
        TalkUI talk = Add<TalkUI>("TalkUI", ui);
        // TalkUI itself is active, while its TalkPanel starts hidden.
        talk.TalkPanel = Obj("TalkPanel", talk.transform, false);
        talk.TalkText = Txt("TalkText", talk.TalkPanel.transform);
        talk.Face = Img("Face", talk.TalkPanel.transform);

        SelectAlarm select = Add<SelectAlarm>("SelectAlarm", ui);
        // SelectAlarm likewise stays active with its AlarmPanel hidden.
        select.AlarmPanel = Obj("AlarmPanel", select.transform, false);
        select.NameText = Txt("NameText", select.AlarmPanel.transform);
        select.LevelText = Txt("LevelText", select.AlarmPanel.transform);
        select.InfoBtn = Btn("InfoBtn", select.AlarmPanel.transform);

        ModalPanel modalPanel = Add<ModalPanel>("ModalPanel", ui);
        // The modal window's panel starts hidden; its question, icon and three buttons sit inside
        // it.
        modalPanel.modalPanelObject = Obj("modalPanelObject", modalPanel.transform, false);
        Transform mt = modalPanel.modalPanelObject.transform;
        modalPanel.question = Txt("question", mt);
        modalPanel.iconImage = Img("iconImage", mt);
        modalPanel.yesButton = Add<Button>("yesButton", mt);
        modalPanel.noButton = Add<Button>("noButton", mt);
        modalPanel.cancelButton = Add<Button>("cancelButton", mt);
        // DisplayManager's text lies directly on the canvas, not under DisplayManager's own
        // object.
        Add<DisplayManager>("DisplayManager", ui).displayText = Txt("displayText", ui);

        // Player info.
        PlayerPanel player = Add<PlayerPanel>("PlayerPanel", hud.transform);
        player.backbtn = Btn("backbtn", player.transform, false);
        player.Panel1 = Obj("Panel1", player.transform, false);
        player.Panel2 = Obj("Panel2", player.transform, false);
        MyInfoMenu myInfo = Add<MyInfoMenu>("MyInfoMenu", ui, false);
        // The same MyInfoMenu object is also given to UserInfo as myinfo.
        player.myinfo = myInfo.gameObject;
        myInfo.buildnametext = Txt("buildnametext", myInfo.transform);
        myInfo.ranktext = Txt("ranktext", myInfo.transform);
        myInfo.totalexp = Txt("totalexp", myInfo.transform);
        myInfo.slider = Img("slider", myInfo.transform);
        myInfo.MaintCost = Txt("MaintCost", myInfo.transform);
        myInfo.Clean = Txt("Clean", myInfo.transform);
        myInfo.Happy = Txt("Happy", myInfo.transform);
        myInfo.Safepre = Txt("Safepre", myInfo.transform);
        myInfo.SafeAns = Txt("SafeAns", myInfo.transform);

        // Level up: RankUpMenu and its unlock rows.
        RankUpMenu rankUp = Add<RankUpMenu>("LvObj", ui, false);
        // obj refers to the menu's own object.
        rankUp.obj = rankUp.gameObject;
        Text lvTex = Txt("LvTex", rankUp.transform);
        Animator lvUpAnim = Add<Animator>("LVUPAnim", rankUp.transform);
        Animator lvUpAnim2 = Add<Animator>("LVUPAnim2", rankUp.transform);
        GameObject unlockContent = Obj("UnlockContent", rankUp.transform);
        // UserInfo receives this content object as scrollContents, together with the UnlockItem
        // template.
        unlockContent.AddComponent<RectTransform>();

        // Nagging character.
        Jansori jansori = Add<Jansori>("Jansori", ui, false);
        jansori.gameObject.AddComponent<Animator>();
        jansori.JanText = Txt("JanText", jansori.transform);

        // Tutorial pieces.
        GameObject tutoBG = Img("TutoBG", ui, false).gameObject;
        GameObject nickEnter = Obj("NickEnter", ui, false);
        InputField nickField = Add<InputField>("InputField", nickEnter.transform);
        Text inputName = Txt("InputName", nickField.transform);
        // The InputName text is both the field's text component and UserInfo.InputName, so both
        // read the same Text.
        nickField.textComponent = inputName;
        // Fourteen inactive tutorial arrows, handed to TutorialMgr.
        GameObject[] tutoarrow = Objs("Tutoarrow", 14, ui, false);

        // Save covers.
        GameObject backUpCover = Img("BackUpCover", ui, false).gameObject;
        // The saving and loading covers are Text objects, handed to DataMgr as GameObjects.
        GameObject savingCover = Txt("SavingCover", ui, false).gameObject;
        GameObject loadingCover = Txt("LoadingCover", ui, false).gameObject;

        // The message box template (tag MSGBOX) that MsgBoxAlarm copies onto the canvas.
        GameObject msgBoxPre = GameObject.CreatePrefab("MsgBox");
        msgBoxPre.tag = "MSGBOX";
        msgBoxPre.AddComponent<RectTransform>();
        MsgBox msgBox = msgBoxPre.AddComponent<MsgBox>();
        msgBox.Textmsg = Txt("Textmsg", msgBoxPre.transform);
        msgBox.Yesbtn = Add<Button>("Yesbtn", msgBoxPre.transform);
        msgBox.YesText = Txt("YesText", msgBox.Yesbtn.transform);
        msgBox.Nobtn = Add<Button>("Nobtn", msgBoxPre.transform);
        msgBox.NoText = Txt("NoText", msgBox.Nobtn.transform);
        msgBox.OKbtn = Add<Button>("OKbtn", msgBoxPre.transform);
        msgBox.OKText = Txt("OKText", msgBox.OKbtn.transform);
        // The template keeps references to the cash shop and the MsgBg image.
        msgBox.CashShop = cashShopObj;
        msgBox.Bggg = msgBg;

        // The menu's fixed labels (MenuString), each in the panel that shows it.
        const string place = "hhhoooooooccccmmmmmhqqhhqeeeeeessnnnnnllllllloiiioo";
        // Each character of place picks the parent of one label: place[i] gives the panel of
        // MenuText i, so place[0], 'h', puts MenuText0 under the HUD and place[10], 'c', puts
        // MenuText10 under CalculateMenu. Every letter in place must be a key here, or the lookup
        // throws.
        var at = new Dictionary<char, Transform> { { 'h', hud.transform }, { 'o', ot }, { 'l', option.TabMenu[3].transform },
            { 'c', calcul.transform }, { 'm', myInfo.transform }, { 'q', questPanel.transform }, { 'e', et },
            { 's', cashShopObj.transform }, { 'n', nickEnter.transform }, { 'i', it } };
        var menuText = new Text[place.Length];
        // MenuString receives the array in the same order, so its index i and place[i] name the
        // same label.
        for (int i = 0; i < place.Length; i++) menuText[i] = Txt("MenuText" + i, at[place[i]]);

        // Managers.
        MenuInfo menuInfo;
        wake.Add(Mgr("MenuInfo", out menuInfo));
        menuInfo.MenuObj = info.gameObject;
        menuInfo.BGobj = infoBG;
        menuInfo.LobbyMenu = lobby.gameObject;

        MenuString menuString;
        wake.Add(Mgr("MenuString", out menuString));
        menuString.MenuText = menuText;

        ReturnShopImg shopImg;
        wake.Add(Mgr("ReturnShopImg", out shopImg));
        // 52 blank sprites, one more than the 51 facility codes; the other sprite arrays are blank
        // too.
        shopImg.ShopImg = Sprites(FacilityTags.Length + 1);
        shopImg.InfoIcon = Sprites(10);
        shopImg.HappyIcon = Sprites(10);
        shopImg.CloudImg = Sprites(3);
        shopImg.FaceBig = Sprites(3);
        shopImg.FaceSmall = Sprites(3);

        RankMgr rankMgr;
        wake.Add(Mgr("RankMgr", out rankMgr));
        rankMgr.RankDataFiles = Files(RankTable);

        wake.Add(Mgr<ShopListMgr>("ShopListMgr"));

        FacilityLevelData levels;
        // The FatLevel object is kept because WorldMgr receives it too.
        GameObject fatLevel = Mgr("FatLevel", out levels);
        levels.LevelDataFiles = Files(FacilityLevelTable);
        wake.Add(fatLevel);

        BuffMgr buffMgr;
        wake.Add(Mgr("BuffMgr", out buffMgr));
        buffMgr.BuffDataFiles = Files(BuffTable);

        EventMgr eventMgr;
        wake.Add(Mgr("EventMgr", out eventMgr));
        eventMgr.NewsDataFiles = Files(NewsTable);

        CalamityEventMgr calamity;
        wake.Add(Mgr("CalamityEventMgr", out calamity));
        calamity.CalamityEventDataFiles = Files(CalamityEventTable);
        // The four fire templates built among the prefabs.
        calamity.Fire = fires;

        UnderMgr under;
        wake.Add(Mgr("UnderMgr", out under));
        // Thirty UnderPlay children under UnderMgr.
        under.UnderPlay = Objs("UnderPlay", 30, under.transform);

        MusicMgr music;
        wake.Add(Mgr("MusicMgr", out music));
        music.gameObject.AddComponent<AudioSource>();
        music.soundlist = new AudioClip[1];

        UserInfo user;
        wake.Add(Mgr("UserInfo", out user));
        user.GoldText = Txt("GoldText", hud.transform);
        user.CashText = Txt("CashText", hud.transform);
        user.TotalText = Txt("TotalText", hud.transform);
        user.RankText = Txt("RankText", hud.transform);
        user.ExpText = Txt("ExpText", hud.transform);
        user.RingGauge = Img("RingGauge", hud.transform);
        user.RingGauge2 = Img("RingGauge2", hud.transform);
        // The level-up pieces UserInfo drives are the ones built under RankUpMenu.
        user.LvObj = rankUp.gameObject;
        user.LvTex = lvTex;
        user.LVUPAnim = lvUpAnim;
        user.LVUPAnim2 = lvUpAnim2;
        user.ListItem = unlockItem;
        user.scrollContents = unlockContent;
        user.OptionPage = option.gameObject;
        user.InputName = inputName;
        user.myinfo = myInfo.gameObject;
        user.CoinSound = coinSound;

        DataMgr data;
        wake.Add(Mgr("DataMgr", out data));
        data.OptionObj = option.gameObject;
        data.BackUpCover = backUpCover;
        data.SavingCover = savingCover;
        data.LoadingCover = loadingCover;

        TimeMgr time;
        wake.Add(Mgr("TimeMgr", out time));
        time.text = timeText;
        time.ScreenFilter = screenFilter;
        time.lightt = light;
        time.JansoriTmp = jansori.gameObject;
        time.CalCul = calcul.gameObject;
        time.NightVision = nightVision;

        TutorialMgr tutorial;
        wake.Add(Mgr("TutorialMgr", out tutorial));
        tutorial.TutoFiles = Files(TutorialTable);
        tutorial.TutoBG = tutoBG;
        tutorial.NickEnter = nickEnter;
        tutorial.Tutoarrow = tutoarrow;
        tutorial.BackPanel = backPanel;
        tutorial.BackPanel2 = backPanel2;
        tutorial.ShopPanel = shopPanels;

        QuestMgr quest;
        wake.Add(Mgr("QuestMgr", out quest));
        // The quest table goes into the field named BuffDataFiles.
        quest.BuffDataFiles = Files(QuestTable);
        quest.QuestItemPre = questItemPre;
        quest.QuestStartUI = qStart.gameObject;
        quest.QuestEndUI = qEnd.gameObject;
        quest.QList = qList;
        quest.QuestPanel = questPanel;
        quest.QBtn = qBtn;
        quest.QBtntext = qBtnText;

        MsgBoxAlarm msgAlarm;
        wake.Add(Mgr("MsgBoxAlarm", out msgAlarm));
        msgAlarm.MsgBox = msgBoxPre;
        msgAlarm.UI = canvasObj;

        ReportAlarm reportAlarm;
        wake.Add(Mgr("ReportAlarm", out reportAlarm));
        reportAlarm.Report = report;
        reportAlarm.UI = canvasObj;
        reportAlarm.Happy = happy.gameObject;

        BackKeyMgr backKey;
        wake.Add(Mgr("BackKeyMgr", out backKey));
        // Ten panels handed to BackKeyMgr as its UI list.
        backKey.UIList = new GameObject[] { calcul.gameObject, cashShopObj, option.gameObject, buildList, cancelBuildBtn,
            info.gameObject, expand.gameObject, myInfo.gameObject, rankUp.gameObject, qStart.gameObject };

        wake.Add(Mgr<InAppPurchaser>("InAppPurchaser"));
        wake.Add(Mgr<ADManager>("ADManager"));
        wake.Add(Mgr<AdMob>("AdMob"));
        wake.Add(Mgr<Assets.SimpleAndroidNotifications.PauseMenu>("PauseMenu"));
        TestModalWindow testModal;
        wake.Add(Mgr("TestModalWindow", out testModal));
        // One blank sprite serves as the test window's icon.
        testModal.icon = Sprites(1)[0];

        NPCMgr npcMgr;
        wake.Add(Mgr("NPCMgr", out npcMgr));
        npcMgr.NPCDataFiles = Files(NPCTable);
        // NPCMgr spawns from the NPC template, which carries the cloud and coin templates.
        npcMgr.NPCPrefab = npc;

        WorldMgr world;
        wake.Add(Mgr("WorldMgr", out world));
        world.CubeObj = cubeObj;
        world.SeletLinePref = selectLine;
        world.ListItem = listItem;
        world.scrollContents = scrollContents;
        world.BuildList = buildList;
        world.BlackC = blackC;
        world.BBtnImgBG = bBtnImgBG;
        world.Expand = expand.gameObject;
        world.BlackBGUI = blackBGUI;
        world.FatLevel = fatLevel;
        world.OptionPage = option.gameObject;
        world.CashShop = cashShopObj;
        // WorldMgr also receives the cloud template that NPCCtrl uses.
        world.CloudPrefab = cloud;
        world.CancelBuildBtn = cancelBuildBtn;
        world.ShopTap1 = shopTaps[0];
        world.ShopTap2 = shopTaps[1];
        world.ShopTap3 = shopTaps[2];
        world.ShopTap4 = shopTaps[3];
        world.ShopTap5 = shopTaps[4];
        world.ShopTap6 = shopTaps[5];
        world.QuestPanel = questPanel;
        world.QuestPanelBack = questPanelBack;
        world.ShopPanels = shopPanels;
        world.BackPanel = backPanel;
        world.BackPanel2 = backPanel2;

        // Last, so that its Start finds the buildings that WorldMgr.Start placed.
        NPCBrain brain;
        wake.Add(Mgr("NPCBrain", out brain));
        // NPCMgr holds NPCBrain's object, not its component.
        npcMgr.NPCbrain = brain.gameObject;

        // Activation follows list order, so CubeManager was already on, and WorldMgr wakes before
        // NPCBrain.
        foreach (GameObject go in wake) go.SetActive(true);
    }

    /// <summary>
    /// Returns count sprites, each built over its own new 1 by 1 texture.
    /// </summary>
    static Sprite[] Sprites(int count)
    {
        var list = new Sprite[count];
        // The rect covers the whole texture and the pivot is its center.
        for (int i = 0; i < count; i++) list[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        return list;
    }

    /// <summary>
    /// Builds an inactive PanelTip with an icon and two texts and returns its object, the type the
    /// HappyPanel fields hold.
    /// </summary>
    static GameObject TipPanel(string name, Transform parent)
    {
        PanelTip tip = Add<PanelTip>(name, parent, false);
        tip.HappyIcon = Img("HappyIcon", tip.transform).gameObject;
        tip.Titletext = Txt("Titletext", tip.transform);
        tip.Desctext = Txt("Desctext", tip.transform);
        return tip.gameObject;
    }

    // BuildingCube[code-1]: the facility the cube at a grid cell instantiates, sized from the facility table.
    static GameObject BuildingPrefab(int code)
    {
        // CubeManager must already be active here, which the early activation in BuildPlay
        // ensures.
        FacilityData fd = Manager<CubeManager>.GetInstance().GetBuildingTypeData(code);
        // With no table entry the building is one cell wide and one high.
        int sx = fd != null ? fd.sizeX : 1, sy = fd != null ? fd.sizeY : 1;
        // The elevator, code 2, always gets 8 spots; any other code gets two per cell of width, so
        // a facility 3 wide gets 6.
        int spots = code == 2 ? 8 : 2 * sx;

        GameObject b = GameObject.CreatePrefab("Building" + code);
        // code - 1 indexes FacilityTags, so code 1 takes the first tag and code 51 the last.
        b.tag = FacilityTags[code - 1];
        b.AddComponent<MeshRenderer>();
        CubeCtrl ctrl = b.AddComponent<CubeCtrl>();
        ctrl.code = code;
        // Two empty link slots.
        ctrl.LinkObj = new GameObject[2];
        ctrl.Spot = new GameObject[spots];
        ctrl.Spot_index = new int[spots];
        ctrl.Spot_Behav = new int[spots];
        for (int i = 0; i < spots; i++)
        {
            ctrl.Spot[i] = Obj("Spot" + i, b.transform);
            // Spots are spread evenly across the width, centered on the origin: for sx 3 and 6
            // spots x is (i + 0.5) - 3, giving -2.5, -1.5 and on to 2.5; for the elevator with sx
            // 1 and 8 spots it is (i + 0.5) / 4 - 1, from -0.875 to 0.875.
            ctrl.Spot[i].transform.localPosition = new Vector3((i + 0.5f) * 2 * sx / spots - sx, -0.8f, 0.5f);
            // Behaviours cycle 0, 1, 2, 0, and so on over the spots.
            ctrl.Spot_Behav[i] = i % 3;
        }
        ShopCtrl shop = b.AddComponent<ShopCtrl>();
        // BuildSize equals the number of spots.
        shop.BuildSize = spots;
        // Without a table entry constMaxTime keeps whatever value ShopCtrl gives it.
        if (fd != null) shop.constMaxTime = fd.buildtime;
        shop.Shutter = Obj("Shutter", b.transform);

        GameObject hit = Obj("Hitbox", b.transform);
        BoxCollider box = hit.AddComponent<BoxCollider>();
        // The hitbox spans 2 units per cell, and its center at sy - 1 keeps the bottom edge at -1
        // whatever the height: for sy 3 it is 6 high, centered at 2, and spans -1 to 5.
        box.size = new Vector3(2 * sx, 2 * sy, 1);
        box.center = new Vector3(0, sy - 1, 0);
        hit.AddComponent<MeshRenderer>();
        // The hitbox blinks its own object.
        hit.AddComponent<Hitbox>().blinkobj = hit;

        if (code == 2)
        {
            // Only code 2 gets an ElevatorCtrl.
            ElevatorCtrl elv = b.AddComponent<ElevatorCtrl>();
            elv.ElvDoor = Objs("ElvDoor", 2, b.transform);
            // Both doors start at the same closed position, 0.6 in front of the building.
            foreach (GameObject door in elv.ElvDoor) door.transform.localPosition = new Vector3(0, 0, -0.6f);
            // Three door positions at the same depth: x 0.5, x -0.5 and x 0.
            elv.OpenInterval = new[] { new Vector3(0.5f, 0, -0.6f), new Vector3(-0.5f, 0, -0.6f), new Vector3(0, 0, -0.6f) };
        }
        return b;
    }
}
