/*
 * Drives each app feature end to end through a fresh CompassScene: it taps named buttons, sets
 * headings and runs frames, then checks widget state, rendered text, sounds and PlayerPrefs. Start
 * points PlayerPrefs at a new temporary file, so every test begins from empty preferences. Tap
 * runs the scene one unit after each press, so that slides and delayed updates settle before the
 * asserts. Persistence is checked by building a second CompassScene on the same PlayerPrefs path
 * and reading what it restores.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene, the engine stand-in and the scripts share static state, as in one app.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One short test a feature, through the scene that example/ builds.</summary>
public class FeatureTests {
    /// <summary>A first start from clean PlayerPrefs; agreed skips the privacy dialog as a later start does.</summary>
    public static CompassScene Start(bool agreed = true) {
        // A new GUID file name on each call keeps one test's saved preferences out of the next.
        // Any later new CompassScene in the same test reuses this path, so it sees what was saved.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // Writing 2 to isFirstOn matches what the privacy test reads back after btnAgree, so this
        // marks consent as already given.
        if (agreed) PlayerPrefs.SetInt("isFirstOn", 2);
        return new CompassScene();
    }

    /// <summary>
    /// Each name is a button name, optionally followed by a space and an index, as in "row 3" or
    /// "imgInfo 4"; with no index, 0 is used. The whole name is the assertion message, so a failed
    /// lookup reports which tap missed. Run(1) after each tap lets the press take effect before the
    /// next one.
    /// </summary>
    public static CompassScene Tap(CompassScene scene, params string[] names) {
        foreach (string name in names) {
            string[] words = name.Split(' ');
            Assert.True(scene.Tap(words[0], words.Length > 1 ? int.Parse(words[1]) : 0), name);
            scene.Run(1);
        }
        return scene;
    }

    /// <summary>
    /// The null-conditional read returns null rather than throwing when the sound player has no
    /// clip.
    /// </summary>
    static string Sound(CompassScene scene) { return scene.audioManager.SoundPlayer.clip?.name; }

    [Fact]
    public void PrivacyConsentOnFirstStart() {
        // With agreed false, isFirstOn stays unset: the first-start case, where the privacy dialog
        // covers the main UI and the compass is hidden.
        CompassScene scene = Start(agreed: false);
        Assert.True(scene.uiMain.privacyDialog.activeSelf);
        Assert.False(scene.uiMain.mainUI.activeSelf);
        Assert.Contains("compass: hidden", scene.Render());

        // Declining plays the "bo" sound and leaves the dialog up, so the policy pages can still
        // be opened from it.
        Tap(scene, "btnUnAgree");
        Assert.Equal("bo", Sound(scene));
        Tap(scene, "btnPolicy1");
        Assert.True(scene.uiMain.uiPolicy.sprXY.activeInHierarchy);
        // Opening the second policy must leave the first policy's sprite inactive even after the
        // panel was closed and reopened.
        Tap(scene, "btnClose", "btnPolicy2");
        Assert.True(scene.uiMain.uiPolicy.sprYS.activeInHierarchy);
        Assert.False(scene.uiMain.uiPolicy.sprXY.activeSelf);
        Tap(scene, "btnClose");
        Assert.False(scene.uiMain.uiPolicy.gameObject.activeSelf);

        Tap(scene, "btnAgree");
        Assert.Equal(2, PlayerPrefs.GetInt("isFirstOn"));
        Assert.True(scene.uiMain.mainUI.activeSelf);
        Assert.True(scene.compass.activeSelf);
        // A new scene on the same preferences file acts as a later start, so it must go straight
        // to the main UI.
        scene = new CompassScene();
        Assert.True(scene.uiMain.mainUI.activeSelf);
        Assert.False(scene.uiMain.privacyDialog.activeSelf);
    }

    [Fact]
    public void HeadingReadoutAndLock() {
        CompassScene scene = Start();
        // The readout is checked two ways: through Render, where labDir, labPos1 and labPos2
        // appear on consecutive lines, and directly on the labels. Replace strips carriage returns
        // so the match does not depend on line endings.
        scene.Heading(90);
        scene.Run(1);
        Assert.Contains("labDir \"90°\"\n    labPos1 \"坐：西\"\n    labPos2 \"向：东\"", scene.Render().Replace("\r", ""));
        scene.Heading(200);
        scene.Run(1);
        Assert.Equal(new[] { "200°", "坐：北", "向：南" }, new[] { scene.uiMain.labDir.text, scene.uiMain.labPos1.text, scene.uiMain.labPos2.text });

        // While locked, heading 90 must not move the sitting label off the 200 reading. Unlocking
        // refreshes it to the latest heading at once, with no further Run.
        Tap(scene, "btnLock");
        Assert.True(scene.uiMain.imgLockOn.activeSelf);
        Assert.False(scene.uiMain.imgLockOff.activeSelf);
        scene.Heading(90);
        scene.Run(1);
        Assert.Equal("坐：北", scene.uiMain.labPos1.text);
        Tap(scene, "btnLock");
        Assert.True(scene.uiMain.imgLockOff.activeSelf);
        Assert.Equal("坐：西", scene.uiMain.labPos1.text);
    }

    [Fact]
    public void RotationModeTurnsTheCompassOnlyInAuto() {
        CompassScene scene = Start();
        scene.Heading(90);
        scene.Run(1);
        // In auto mode the compass turns against the heading, so a heading of 90 gives a local y
        // rotation of -90.
        Assert.Equal(-90, scene.compass.transform.localEulerAngles.y);

        // In manual mode the rotation stays where auto last left it, and the choice carries into a
        // new scene.
        Tap(scene, "btnMenu", "btnRotateModel", "btnClose");
        Assert.Equal("手动", scene.uiSetting.labRotateModel.text);
        scene.Heading(200);
        scene.Run(1);
        Assert.Equal(-90, scene.compass.transform.localEulerAngles.y);
        Assert.Equal("手动", new CompassScene().uiSetting.labRotateModel.text);
    }

    [Fact]
    public void LiveCameraRunsOnlyInLiveMode() {
        // btnAR toggles live mode: the button caption, the camera line in Render and the
        // background icon flip together.
        CompassScene scene = Tap(Start(), "btnAR");
        Assert.Equal("实景模式:开", scene.uiMain.btnAR.GetComponentInChildren<Text>().text);
        Assert.Contains("camera: on", scene.Render());
        Assert.False(scene.uiMain.imgBgIcon.activeSelf);
        Tap(scene, "btnAR");
        Assert.Equal("实景模式:关", scene.uiMain.btnAR.GetComponentInChildren<Text>().text);
        Assert.Contains("camera: off", scene.Render());
        Assert.True(scene.uiMain.imgBgIcon.activeSelf);
    }

    [Fact]
    public void BackgroundStepsAndIsKept() {
        // One press steps the background to bg2, plays the gear sound and is saved for the next
        // start.
        CompassScene scene = Tap(Start(), "btnSelect");
        Assert.Equal("bg2", scene.uiMain.imgBg.sprite.name);
        Assert.Equal("gear", Sound(scene));
        Assert.Equal("bg2", new CompassScene().uiMain.imgBg.sprite.name);
    }

    [Fact]
    public void OuterRingShowsTheChosenOneOnly() {
        CompassScene scene = Tap(Start(), "btnOutModeBg");
        // One press moves the outer ring to index 1, and only that one of the five rings stays
        // active.
        Assert.Equal(new[] { false, true, false, false, false }, scene.mainManager.outModelArr.Select(r => r.activeSelf));
    }

    [Fact]
    public void SettingsPanelCoversTheModels() {
        CompassScene scene = Tap(Start(), "btnMenu");
        // Settings slides in to x = 0 and hides the compass. Closing moves it back to
        // Screen.width, deactivates it and shows the compass again.
        Assert.Equal(0, scene.uiSetting.transform.localPosition.x);
        Assert.False(scene.compass.activeSelf);
        Tap(scene, "btnClose");
        Assert.False(scene.uiSetting.gameObject.activeSelf);
        Assert.Equal(Screen.width, scene.uiSetting.transform.localPosition.x);
        Assert.True(scene.compass.activeSelf);
    }

    /// <summary>
    /// Passing false to GetComponentsInChildren skips inactive rows, so only the face rows shown in
    /// the list come back, in hierarchy order.
    /// </summary>
    static ItemLpInfo[] Rows(CompassScene scene) {
        return scene.uiSetting.itemLpInfo.transform.parent.gameObject.GetComponentsInChildren<ItemLpInfo>(false).ToArray();
    }

    [Fact]
    public void CompassFacesSelectAndUnlockByReward() {
        CompassScene scene = Tap(Start(), "btnMenu");
        ItemLpInfo[] rows = Rows(scene);
        // The six rows follow the name and colour arrays in order. Row 0 starts selected, and rows
        // 3 to 5 start locked.
        Assert.Equal(Define.strCompassNameArr, rows.Select(r => r.labName.text));
        Assert.Equal(Define.strCompassColorArr, rows.Select(r => r.labInfo.text));
        Assert.Equal("icon_lp6", rows[5].imgLp.sprite.name);
        Assert.Equal(new[] { true, false, false, false, false, false }, rows.Select(r => r.imgSelect.activeSelf));
        Assert.Equal(new[] { false, false, false, true, true, true }, rows.Select(r => r.imgLock.activeSelf));

        // Tapping locked row 3 leaves the selection on row 1. That choice is saved as
        // curSelectModelNum and becomes the active model once the panel closes.
        Tap(scene, "row 1", "row 3");
        Assert.Equal(new[] { false, true, false, false, false, false }, rows.Select(r => r.imgSelect.activeSelf));
        Assert.True(rows[3].imgLock.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("curSelectModelNum"));
        Tap(scene, "btnClose");
        Assert.Equal(new[] { false, true, false, false, false, false }, scene.mainManager.modelArr.Select(m => m.activeSelf));

        Tap(scene, "btnMenu", "row 3");
        // Posting VideoAdsAward after tapping a locked row unlocks and selects it. A new scene
        // then shows only rows 4 and 5 locked, with row 3 selected, so both the unlock and the
        // choice were saved.
        UINotificationCenter.Instance().PostNotification((int)EventID.VideoAdsAward);
        Assert.False(rows[3].imgLock.activeSelf);
        Assert.True(rows[3].imgSelect.activeSelf);
        Assert.Equal(3, scene.mainManager.curSelectModelNum);
        rows = Rows(Tap(new CompassScene(), "btnMenu"));
        Assert.Equal(new[] { false, false, false, false, true, true }, rows.Select(r => r.imgLock.activeSelf));
        Assert.True(rows[3].imgSelect.activeSelf);
    }

    [Fact]
    public void FaceInfoShowsItsTitleAndBlock() {
        // imgInfo 4 opens the info for the fifth face, showing its title and only the second of
        // the two text blocks.
        CompassScene scene = Tap(Start(), "btnMenu", "imgInfo 4");
        Assert.Equal("玄空盘-绿色", scene.uiModeInfo.labTitle.text);
        Assert.Equal(new[] { false, true }, scene.uiModeInfo.labInfoArr.Select(b => b.activeSelf));
        Tap(scene, "btnClose");
        Assert.False(scene.uiModeInfo.gameObject.activeSelf);
    }

    [Fact]
    public void TextDirectionIsKept() {
        // One press moves the text direction from 0 to 1, and a new scene restores the label.
        CompassScene scene = Tap(Start(), "btnMenu", "btnTextDir");
        Assert.Equal("向心", scene.uiSetting.labDir.text);
        Assert.Equal(1, scene.mainManager.textDirNum);
        Assert.Equal("向心", new CompassScene().uiSetting.labDir.text);
    }

    [Fact]
    public void GuideLinesShowAndHide() {
        CompassScene scene = Tap(Start(), "btnMenu");
        Assert.True(scene.gyroCtrl.objLine.activeSelf);
        // This taps directly instead of through Tap, so no frame runs: the label and the guide
        // lines must change at once.
        Assert.True(scene.Tap("btnShowLine"));
        Assert.Equal("隐藏", scene.uiSetting.labShowLine.text);
        Assert.False(scene.gyroCtrl.objLine.activeSelf);
        Assert.Equal("隐藏", new CompassScene().uiSetting.labShowLine.text);
    }

    [Fact]
    public void HelpPagesFollowSwipes() {
        CompassScene scene = Tap(Start(), "btnMenu", "btnHelp");
        ItemHelpInfo[] pages = scene.uiHelp.pageView.content.gameObject.GetComponentsInChildren<ItemHelpInfo>(false).ToArray();
        Assert.Equal(new[] { "help_icon1", "help_icon2", "help_icon3", "help_icon4" }, pages.Select(p => p.imgIcon.sprite.name));
        Assert.Equal("手动模式下单指旋转罗盘", pages[0].labInfo.text);

        // After a left swipe and one frame, the marker sits on the second dot and Render shows the
        // second icon.
        Assert.True(scene.Swipe(left: true));
        scene.Run(1);
        Assert.Equal(scene.uiHelp.imgDotArr[1].transform.localPosition.x, scene.uiHelp.imgSelect.transform.localPosition.x);
        Assert.Contains("imgIcon <help_icon2>", scene.Render());

        // After btnNext, the marker is back on the first dot, and both help and settings are
        // closed.
        Tap(scene, "btnNext");
        Assert.Equal(scene.uiHelp.imgDotArr[0].transform.localPosition.x, scene.uiHelp.imgSelect.transform.localPosition.x);
        Assert.False(scene.uiHelp.gameObject.activeSelf);
        Assert.False(scene.uiSetting.gameObject.activeSelf);
    }

    [Fact]
    public void AboutFeedbackAndPoliciesOpenAndClose() {
        CompassScene scene = Tap(Start(), "btnMenu");
        // GameObject.Find returns only active objects, so Single requires each button to leave
        // exactly one of the three panels open, slid in to x = 0. After every close, settings must
        // still be open.
        foreach (string button in new[] { "btnResetBg", "btnFeedback", "btnPolicy1", "btnPolicy2" }) {
            Tap(scene, button);
            GameObject panel = new[] { "UIAbout", "UIFeedback", "UIPolicy" }.Select(GameObject.Find).Single(p => p != null);
            Assert.Equal(0, panel.transform.localPosition.x);
            Tap(scene, "btnClose");
            Assert.False(panel.activeSelf);
        }
        Assert.True(scene.uiSetting.gameObject.activeSelf);
    }

    [Fact]
    public void FrameRateTargetAndLabel() {
        // Starting the scene alone sets a 60 frame target and draws one GUI label showing the
        // frame rate to two decimals.
        Start();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(new[] { "60.00" }, GUI.labels);
    }

    [Fact]
    public void SectorMeshIsBuiltAtStart() {
        MyCreateMesh sector = Start().sector;
        Mesh mesh = sector.GetComponent<MeshFilter>().mesh;
        Assert.Same(mesh, sector.GetComponent<MeshCollider>().sharedMesh);
        // There are four vertices for each of 45 steps, a normal per vertex, and 24 triangle
        // indices for each of the 44 gaps plus 24 more. The first normal has positive y and
        // negative z, and the fourth has the reverse.
        Assert.Equal(45 * 4, mesh.vertices.Length);
        Assert.Equal(mesh.vertices.Length, mesh.normals.Length);
        Assert.True(mesh.normals[0].y > 0 && mesh.normals[0].z < 0 && mesh.normals[3].y < 0 && mesh.normals[3].z > 0);
        Assert.Equal(44 * 24 + 24, mesh.triangles.Length);
        Assert.All(mesh.triangles, t => Assert.InRange(t, 0, mesh.vertices.Length - 1));
    }

    [Fact]
    public void CallsForACaller() {
        CompassScene scene = Start();
        // A second PlayMusic call does not replace the playing track, so music1 keeps playing.
        AudioManager.Instance.PlayMusic("music1");
        AudioManager.Instance.PlayMusic("music2");
        Assert.Equal("music1", scene.audioManager.MusicPlayer.clip.name);
        Assert.True(scene.audioManager.MusicPlayer.isPlaying);
        AudioManager.Instance.PlaySound("click");
        Assert.Equal("click", Sound(scene));

        int got = 0;
        Button first = scene.uiMain.btnMenu, second = scene.uiMain.btnSelect;
        // Registering twice on one button chains the handlers: one click adds 10 and 100, the
        // first button's 1 stays out, and the total is 110.
        EventListen.Instance().RegisterBtnEvent(first, i => got += i, 1);
        EventListen.Instance().RegisterBtnEvent(second, i => got += i, 10);
        EventListen.Instance().RegisterBtnEvent(second, () => got += 100);
        second.onClick.Invoke();
        Assert.Equal(110, got);

        // OnBtnOff switches auto rotation off.
        scene.uiMain.OnBtnOff();
        Assert.False(scene.mainManager.isAutoR);
    }
}
