/*
 * Creates the compass models, the managers and the canvas panels, fills every field the scripts
 * read, and then drives them only through PlayerLoop. The constructor clears the static state the
 * scripts keep between scenes, builds, and runs one second, so Awake and Start have already run
 * before the first Render. Tap, Swipe and Heading feed input, but none of them runs a frame, so
 * their effects appear only after the next Run. Render walks the canvas the way OnScreen sees it,
 * then adds the GUI labels, a newly playing sound, the compass state and the camera state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds in code the objects that the scene would hold, with the real components and
/// their fields wired, runs the player loop, passes taps, swipes and headings on, and prints the screen.
/// Each new CompassScene is a new start of the app; PlayerPrefs keep what earlier starts saved.
/// </summary>
public class CompassScene {
    /// <summary>
    /// Handles to the built components, kept so that callers and Render reach them without
    /// searching the hierarchy.
    /// </summary>
    public MainManager mainManager;
    public GyroCtrl gyroCtrl;
    public AudioManager audioManager;
    public MyCreateMesh sector;
    public UIMain uiMain;
    public UISetting uiSetting;
    public UIHelp uiHelp;
    public UIModeInfo uiModeInfo;
    public GameObject canvas, compass;
    /// <summary>
    /// The sound clip seen by the previous Render: a playing clip is printed only when it differs
    /// from this one, so the same clip playing on across two Renders is reported once.
    /// </summary>
    AudioClip lastSound;

    public CompassScene() {
        // A new start: the engine and the scripts' static state begin afresh, as in a new process.
        PlayerLoop.Reset();
        // These statics live past a CompassScene, so without clearing them a second start would
        // keep the table and FilterManager's array and counters from the scene before.
        UINotificationCenter.Instance().ClearTable();
        Array.Clear(FilterManager.arrData, 0, FilterManager.arrData.Length);
        FilterManager.OldData = 0;
        FilterManager.filterCount = 0;
        FilterManager.value = 0;
        // Sixty frames let Awake, Start and the first Updates run, so the first Render already
        // shows the loaded settings and a filtered heading.
        Build();
        Run(1);
    }

    /// <summary>
    /// A GameObject registers with PlayerLoop in its constructor, so an object created inactive
    /// here is picked up on the first frame after it or its parents become active.
    /// </summary>
    static GameObject Add(string name, Transform parent, bool active = true) {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component { return Add(name, parent).AddComponent<T>(); }

    static Text Label(string name, Transform parent, string text = "") {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null text gives a button with no child label, while "" still adds an empty Text child, as
    /// btnAR gets.
    /// </summary>
    static Button Btn(string name, Transform parent, string text = null) {
        Button button = Add<Button>(name, parent);
        if (text != null) Label("Text", button.transform, text);
        return button;
    }

    /// <summary>
    /// Panels start inactive, and their close button is always child 0, which Close depends on.
    /// </summary>
    static T Panel<T>(string name, Transform parent) where T : Component {
        GameObject panel = Add(name, parent, false);
        T component = panel.AddComponent<T>();
        Btn("btnClose", panel.transform, "关闭");
        return component;
    }

    /// <summary>
    /// Meant only for objects made by Panel, because it takes the first child as the close button.
    /// </summary>
    static Button Close(Component panel) { return panel.transform.GetChild(0).gameObject.GetComponent<Button>(); }

    void Build() {
        // The single atlas shared by UIMain, the setting row and UIHelp.
        var atlas = new SpriteAtlas { name = "atlas" };

        compass = new GameObject("compass");
        // Six faces and five rings, matching modelArr and outModelArr: MainManager.Awake leaves
        // one of each active.
        GameObject[] faces = Enumerable.Range(0, 6).Select(i => Add("face" + i, compass.transform)).ToArray();
        GameObject[] rings = Enumerable.Range(0, 5).Select(i => Add("ring" + i, compass.transform)).ToArray();
        sector = Add<MyCreateMesh>("sector", compass.transform);
        GameObject line = Add("line", compass.transform);

        var manager = new GameObject("MainManager");
        mainManager = manager.AddComponent<MainManager>();
        mainManager.objModelRoot = compass;
        mainManager.modelArr = faces;
        mainManager.outModelArr = rings;
        mainManager.cameraCtrl = manager.AddComponent<CameraCtrl>();
        mainManager.adManager = manager.AddComponent<AdManager>();
        // A chained assignment, so the scene and MainManager hold the same GyroCtrl.
        gyroCtrl = mainManager.gyroCtrl = manager.AddComponent<GyroCtrl>();
        gyroCtrl.objLine = line;
        gyroCtrl.modelRoot = compass.transform;

        audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
        audioManager.MusicPlayer = Add<AudioSource>("MusicPlayer", audioManager.transform);
        audioManager.SoundPlayer = Add<AudioSource>("SoundPlayer", audioManager.transform);
        new GameObject("FrameRateManager").AddComponent<FrameRateManager>();

        // Every panel is a direct child of the canvas, and Tap searches these children from last
        // to first, so a panel added later counts as being on top.
        canvas = new GameObject("Canvas");
        Transform c = canvas.transform;

        uiMain = Add<UIMain>("UIMain", c);
        Transform m = uiMain.transform;
        uiMain.spriteAtlas = atlas;
        uiMain.imgBg = Add<Image>("imgBg", m);
        uiMain.imgBgIcon = Add<Image>("imgBgIcon", m).gameObject;
        uiMain.objAR = Add("objAR", m);
        uiMain.objAR.AddComponent<RawImage>();
        // cam writes the device texture into this RawImage, and Render reads it back to report the
        // camera.
        uiMain.objAR.AddComponent<cam>();
        uiMain.mainUI = Add("mainUI", m);
        Transform mainUI = uiMain.mainUI.transform;
        uiMain.labDir = Label("labDir", mainUI);
        uiMain.labPos1 = Label("labPos1", mainUI);
        uiMain.labPos2 = Label("labPos2", mainUI);
        uiMain.btnLock = Btn("btnLock", mainUI);
        uiMain.imgLockOn = Add<Image>("imgLockOn", uiMain.btnLock.transform).gameObject;
        uiMain.imgLockOff = Add<Image>("imgLockOff", uiMain.btnLock.transform).gameObject;
        uiMain.btnAR = Btn("btnAR", mainUI, "");
        uiMain.btnMenu = Btn("btnMenu", mainUI);
        uiMain.btnSelect = Btn("btnSelect", mainUI);
        uiMain.btnOutModeBg = Btn("btnOutModeBg", mainUI);
        uiMain.privacyDialog = Add("privacyDialog", m);
        QQScence dialog = uiMain.privacyDialog.AddComponent<QQScence>();
        Transform d = dialog.transform;
        dialog.btnUnAgree = Btn("btnUnAgree", d, "不同意");
        dialog.btnAgree = Btn("btnAgree", d, "同意");
        dialog.btnPolicy1 = Btn("btnPolicy1", d, "用户协议");
        dialog.btnPolicy2 = Btn("btnPolicy2", d, "隐私政策");

        // Added active and not through Panel, so it has no close button at child 0 and gets
        // btnClose set explicitly.
        uiSetting = Add<UISetting>("UISetting", c);
        Transform s = uiSetting.transform;
        uiSetting.btnClose = Btn("btnClose", s, "关闭");
        Transform list = Add("list", s).transform;
        // The template row: copies get "(Clone)" appended, which Tap strips, so "tap row N" counts
        // every shown row in hierarchy order, the template included while it shows.
        uiSetting.itemLpInfo = Add("row", list);
        ItemLpInfo row = uiSetting.itemLpInfo.AddComponent<ItemLpInfo>();
        uiSetting.itemLpInfo.AddComponent<Button>();
        Transform r = row.transform;
        row.spriteAtlas = atlas;
        row.imgLp = Add<Image>("imgLp", r);
        row.labName = Label("labName", r);
        row.labInfo = Label("labInfo", r);
        row.imgSelect = Add<Image>("imgSelect", r).gameObject;
        row.imgInfo = Add<Image>("imgInfo", r).gameObject;
        row.imgInfo.AddComponent<Button>();
        row.imgLock = Add<Image>("imgLock", r).gameObject;
        uiSetting.btnBuy = Btn("btnBuy", s);
        uiSetting.btnBuyAll = Btn("btnBuyAll", s);
        uiSetting.btnTextDir = Btn("btnTextDir", s);
        uiSetting.labDir = Label("labDir", uiSetting.btnTextDir.transform);
        uiSetting.btnRotateModel = Btn("btnRotateModel", s);
        uiSetting.labRotateModel = Label("labRotateModel", uiSetting.btnRotateModel.transform);
        uiSetting.btnShowLine = Btn("btnShowLine", s);
        uiSetting.labShowLine = Label("labShowLine", uiSetting.btnShowLine.transform);
        uiSetting.btnHelp = Btn("btnHelp", s, "帮助");
        uiSetting.btnResetBg = Btn("btnResetBg", s, "关于");
        uiSetting.btnFeedback = Btn("btnFeedback", s, "反馈");
        uiSetting.btnPolicy1 = Btn("btnPolicy1", s, "用户协议");
        uiSetting.btnPolicy2 = Btn("btnPolicy2", s, "隐私政策");

        uiHelp = Panel<UIHelp>("UIHelp", c);
        Transform h = uiHelp.transform;
        uiHelp.btnClose = Close(uiHelp);
        uiHelp.btnNext = Btn("btnNext", h, "知道了");
        uiHelp.spriteAtlas = atlas;
        uiHelp.uiSetting = uiSetting.gameObject;
        uiHelp.pageView = Add<PageView>("pageView", h);
        uiHelp.pageView.content = Add("content", uiHelp.pageView.transform).transform;
        // The page template under content: PageView.Init places the active children of content one
        // screen width apart.
        uiHelp.itemHelpInfo = Add("page", uiHelp.pageView.content);
        ItemHelpInfo page = uiHelp.itemHelpInfo.AddComponent<ItemHelpInfo>();
        page.imgIcon = Add<Image>("imgIcon", page.transform);
        page.labInfo = Label("labInfo", page.transform);
        uiHelp.imgDotArr = Enumerable.Range(0, 4).Select(i => Add("dot" + i, h)).ToArray();
        // i * 40 - 60 gives x = -60, -20, 20 and 60, and Render prints these because they are
        // nonzero.
        for (int i = 0; i < 4; i++) uiHelp.imgDotArr[i].transform.localPosition = new Vector3(i * 40 - 60, -400, 0);
        uiHelp.imgSelect = Add("dotSelect", h);

        uiModeInfo = Panel<UIModeInfo>("UIModeInfo", c);
        uiModeInfo.btnClose = Close(uiModeInfo);
        uiModeInfo.labTitle = Label("labTitle", uiModeInfo.transform);
        uiModeInfo.labInfoArr = new[] { Label("labInfo0", uiModeInfo.transform).gameObject, Label("labInfo1", uiModeInfo.transform).gameObject };
        uiSetting.uiModeInfo = uiModeInfo.gameObject;

        UIAbout about = Panel<UIAbout>("UIAbout", c);
        about.btnClose = Close(about);
        uiSetting.uiAbout = about.gameObject;
        UIFeedback feedback = Panel<UIFeedback>("UIFeedback", c);
        feedback.btnClose = Close(feedback);
        uiSetting.uiFeedback = feedback.gameObject;
        uiSetting.uiHelp = uiHelp;

        uiMain.uiSetting = uiSetting;
        uiMain.uiPolicy = Panel<UIPolicy>("UIPolicy", c);
        uiMain.uiPolicy.btnClose = Close(uiMain.uiPolicy);
        uiMain.uiPolicy.sprXY = Add<Image>("sprXY", uiMain.uiPolicy.transform).gameObject;
        uiMain.uiPolicy.sprYS = Add<Image>("sprYS", uiMain.uiPolicy.transform).gameObject;
    }

    /// <summary>Runs the player loop for the given seconds at 60 frames a second.</summary>
    public void Run(float seconds) { PlayerLoop.RunFrames((int)Math.Round(seconds * 60), 1 / 60f); }

    // What shows on the screen: active, and not parked or paged beyond either edge.
    static IEnumerable<(GameObject go, int depth)> OnScreen(Transform t, float x = 0, int depth = 0) {
        // x sums localPosition.x from the canvas down. A page at 1080 inside content at -1080 sits
        // at 0 and shows; the next page, at 2160, sums to 1080 and fails the test against
        // Screen.width 1080.
        x += t.localPosition.x;
        // Being inactive hides the whole subtree, but being off screen hides only this object: its
        // children are still visited with the summed x.
        if (!t.gameObject.activeSelf) yield break;
        if (Math.Abs(x) < Screen.width) yield return (t.gameObject, depth);
        for (int i = 0; i < t.childCount; i++)
            foreach (var shown in OnScreen(t.GetChild(i), x, depth + 1)) yield return shown;
    }

    /// <summary>
    /// Taps the index-th button of that name on the topmost panel that shows one (a copied row counts under
    /// its template's name).
    /// </summary>
    public bool Tap(string name, int index = 0) {
        // Searches from the last canvas child to the first. index counts only within one panel, so
        // if a panel shows fewer matching buttons than that, the next panel down is tried.
        for (int i = canvas.transform.childCount - 1; i >= 0; i--) {
            Button button = OnScreen(canvas.transform.GetChild(i)).Select(s => s.go.GetComponent<Button>())
                .Where(b => b != null && b.gameObject.name.Replace("(Clone)", "") == name).ElementAtOrDefault(index);
            if (button == null) continue;
            // Calls the listeners directly, with no check on whether the button is interactable.
            button.onClick.Invoke();
            return true;
        }
        return false;
    }

    /// <summary>Drags across the screen to the left or right over whatever takes drags there.</summary>
    public bool Swipe(bool left) {
        // A left swipe presses at 810 and ends at 270 when the width is 1080, an offset of -540;
        // PageView reads a smaller end x as a move to the next page.
        var drag = new PointerEventData {
            pressPosition = new Vector2(Screen.width * (left ? 0.75f : 0.25f), 0),
            position = new Vector2(Screen.width * (left ? 0.25f : 0.75f), 0),
        };
        // Takes the first shown component that handles the end of a drag, in canvas order.
        IEndDragHandler handler = OnScreen(canvas.transform).Select(s => s.go.GetComponent<IEndDragHandler>()).FirstOrDefault(h => h != null);
        (handler as IDragHandler)?.OnDrag(drag);
        handler?.OnEndDrag(drag);
        return handler != null;
    }

    /// <summary>
    /// GyroCtrl reads this value in its next Update, so the heading shows only after Run.
    /// </summary>
    public void Heading(float degrees) { Input.compass.trueHeading = degrees; }

    public string Render() {
        var screen = new StringBuilder();
        // Skip(1) drops the canvas itself, so its children, at depth 1, get no indent (2 * 1 - 2 =
        // 0).
        foreach (var (go, depth) in OnScreen(canvas.transform).Skip(1)) {
            screen.Append(new string(' ', 2 * depth - 2)).Append(go.GetComponent<Button>() != null ? "[" + go.name + "]" : go.name);
            if (go.GetComponent<Text>() != null) screen.Append(" \"" + go.GetComponent<Text>().text + "\"");
            if (go.GetComponent<Image>()?.sprite != null) screen.Append(" <" + go.GetComponent<Image>().sprite.name + ">");
            // Only a nonzero x is printed, rounded, so paged or parked objects show where they
            // sit.
            if (go.transform.localPosition.x != 0) screen.Append(" x=" + Math.Round(go.transform.localPosition.x));
            screen.AppendLine();
        }
        // RunFrames clears the labels before each OnGUI, so this lists only the last frame's
        // labels.
        screen.AppendLine("GUI label: " + string.Join(" ", GUI.labels));
        AudioSource sound = audioManager.SoundPlayer;
        if (sound.isPlaying && sound.clip != lastSound) screen.AppendLine("sound: " + sound.clip.name);
        lastSound = sound.clip;
        // Inactive faces and rings are left out, and Skip(1) drops the compass's own Transform.
        string models = string.Join(" ", compass.GetComponentsInChildren<Transform>(false).Skip(1).Select(t => t.gameObject.name));
        screen.AppendLine("compass: " + (compass.activeSelf ? models + ", turned " + compass.transform.localEulerAngles.y + "°" : "hidden"));
        // The texture is null until the camera is first opened, which reports off.
        var camera = uiMain.objAR.GetComponent<RawImage>().texture as WebCamTexture;
        screen.AppendLine("camera: " + (camera != null && camera.isPlaying ? "on" : "off"));
        return screen.ToString();
    }
}
