// Stand-in for the game's three Unity scenes: each builder creates, in code, the objects that scene holds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    // Tables in Resources/ that the managers' file lists name.
    public const string FacilityTable = "FacilityData";
    public const string FacilityLevelTable = "FacilityLevel";
    public const string TutorialTable = "TutorialData";
    public const string QuestTable = "QuestData";
    public const string BuffTable = "BuffData";
    public const string CalamityEventTable = "CalamityEventData";
    public const string NewsTable = "NewsData";
    public const string NPCTable = "NPCData";
    public const string RankTable = "RankData";

    /// <summary>
    /// Ties each of the three scene names to the builder that creates its objects in code.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterBuilder("scIntro", BuildIntro);
        SceneManager.RegisterBuilder("scMenu", BuildMenu);
        SceneManager.RegisterBuilder("ScPlay", BuildPlay);
    }

    /// <summary>
    /// An object meant to be inactive is switched off before it is parented. SetParent with false
    /// keeps its local position, rotation and scale rather than its world ones.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (!active) go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// On an active object, Unity runs the new component's Awake and OnEnable inside AddComponent,
    /// so they see none of the fields the builders set afterwards. On an inactive object they wait
    /// until it is activated.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Txt(string name, Transform parent, bool active = true) { return Add<Text>(name, parent, active); }
    static Image Img(string name, Transform parent, bool active = true) { return Add<Image>(name, parent, active); }
    /// <summary>
    /// Returns the button's GameObject, not the Button component.
    /// </summary>
    static GameObject Btn(string name, Transform parent, bool active = true) { return Add<Button>(name, parent, active).gameObject; }

    /// <summary>
    /// Each name gets its index appended: "Slot" with count 3 gives Slot0, Slot1 and Slot2. A count
    /// of 0 gives an empty array, and a negative count throws OverflowException.
    /// </summary>
    static T[] Many<T>(string name, int count, Transform parent, bool active = true) where T : Component
    {
        var list = new T[count];
        for (int i = 0; i < count; i++) list[i] = Add<T>(name + i, parent, active);
        return list;
    }

    static GameObject[] Objs(string name, int count, Transform parent, bool active = true)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Obj(name + i, parent, active);
        return list;
    }

    /// <summary>
    /// Unlike Many and Objs, this always creates the toggles active.
    /// </summary>
    static GameObject[] Toggles(string name, int count, Transform parent)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Add<Toggle>(name + i, parent).gameObject;
        return list;
    }

    /// <summary>
    /// The root of the menu's UI gets only a Canvas component.
    /// </summary>
    static GameObject MakeCanvas(bool active)
    {
        GameObject go = Obj("Canvas", null, active);
        go.AddComponent<Canvas>();
        return go;
    }

    static void BuildIntro()
    {
        Obj("IntroMgr").AddComponent<IntroMgr>();
    }

    static void BuildMenu()
    {
        Transform ui = MakeCanvas(true).transform;

        LoadingPage loading = Add<LoadingPage>("LoadingPage", ui);
        loading.LoadingBG = Img("LoadingBG", loading.transform, false).gameObject;
        loading.LoadingBG_2 = Img("LoadingBG_2", loading.transform, false).gameObject;
        loading.SliderBar = Img("SliderBar", loading.transform, false);
        // Loadingtext sits under LoadingBG, so it shows and hides with it. LoadingBG has to be
        // assigned above before its transform is used here.
        loading.Loadingtext = Txt("Loadingtext", loading.LoadingBG.transform);

        GameObject main = Obj("MainScene", ui);
        // The AudioSource is added before MainScene, so it already exists when MainScene's Awake
        // runs.
        main.AddComponent<AudioSource>();
        MainScene scene = main.AddComponent<MainScene>();
        scene.StartBtn = Add<Button>("StartBtn", main.transform);
        scene.GoogleBtn = Add<Button>("GoogleBtn", main.transform);
        scene.FacebookBtn = Add<Button>("FacebookBtn", main.transform);
        scene.GuestBtn = Add<Button>("GuestBtn", main.transform);
        scene.LoginMsg = Txt("LoginMsg", main.transform, false).gameObject;
        scene.Loadingpage = loading.gameObject;
    }
}
