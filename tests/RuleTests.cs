/*
 * Checks the rules the features rest on: heading sectors and the lock, the three FilterManager
 * filters, the notification table, the slide guard on panels, and the wrap of the cyclic settings.
 * Tests either set static filter state directly or call FeatureTests.Start for a fresh scene and
 * preferences.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the features rest on.</summary>
public class RuleTests {
    [Theory]
    [InlineData(-90, "270°", "坐：东", "向：西")]
    [InlineData(30, "30°", "坐：南", "向：北")]
    [InlineData(30.5f, "30.5°", "坐：西南", "向：东北")]
    [InlineData(31, "31°", "坐：西南", "向：东北")]
    [InlineData(135, "135°", "坐：西北", "向：东南")]
    [InlineData(315, "315°", "坐：东南", "向：西北")]
    [InlineData(330, "330°", "坐：南", "向：北")]
    public void RefreshDirSectors(float heading, string degrees, string sit, string towards) {
        // -90 wraps to 270. The readings 30 and 330 share a sector, while 30.5 and 31 fall in the
        // next one, so a boundary lies between 30 and 30.5.
        UIMain uiMain = FeatureTests.Start().uiMain;
        uiMain.RefreshDir(heading);
        Assert.Equal(new[] { degrees, sit, towards }, new[] { uiMain.labDir.text, uiMain.labPos1.text, uiMain.labPos2.text });
        // With the lock set, a heading 90 degrees off still changes the degree label but must
        // leave it equal to the unlocked reading's.
        MainManager.Instance.isLock = true;
        uiMain.RefreshDir(heading + 90);
        Assert.Equal(degrees, uiMain.labDir.text);
    }

    [Fact]
    public void XDFilterTakesANewValueAfterEightDifferentCalls() {
        // Starting from 10 with a zero count, a differing 12 is followed by a matching 10. After
        // that, eight 12s still return 10 and only the ninth is taken.
        FilterManager.value = 10;
        FilterManager.filterCount = 0;
        FilterManager.XDFilter(12);
        FilterManager.XDFilter(10);
        Assert.Equal(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 12 }, Enumerable.Range(0, 9).Select(_ => FilterManager.XDFilter(12)));
    }

    [Fact]
    public void XFAveFilterRefillsOnASignChange() {
        FeatureTests.Start();
        // A fresh scene's first reading returns 0. Once the window is filled with 90, a 100 still
        // returns 90, but a jump to -160 changes sign, refills the window and returns -160.
        Assert.Equal(0, FilterManager.XFAveFilter(90));
        for (int i = 0; i < 30; i++) FilterManager.XFAveFilter(90);
        Assert.Equal(90, FilterManager.XFAveFilter(100));
        Assert.Equal(-160, FilterManager.XFAveFilter(-160));
    }

    [Fact]
    public void ZWAvefilterDropsTheExtremes() {
        // All slots hold 10 except one 4, and a new 1000 still returns 10, so the low and high
        // extremes are left out.
        Array.Fill(FilterManager.arrData, 10);
        FilterManager.arrData[0] = 4;
        Assert.Equal(10, FilterManager.ZWAvefilter(1000));
    }

    [Fact]
    public void NotificationCenterAddChainRemoveClear() {
        UINotificationCenter center = UINotificationCenter.Instance();
        center.ClearTable();
        int calls = 0;
        EventHandler handler = (sender, e) => calls++;
        // Posting before any handler exists does nothing. Adding the same handler twice calls it
        // twice, two removes clear it, and ClearTable drops a re-added handler.
        center.PostNotification(7);
        center.AddEventHandler(7, handler);
        center.AddEventHandler(7, handler);
        center.PostNotification(7);
        Assert.Equal(2, calls);
        center.RemoveEventHandler(7, handler);
        center.RemoveEventHandler(7, handler);
        center.PostNotification(7);
        Assert.Equal(2, calls);
        center.AddEventHandler(7, handler);
        center.ClearTable();
        center.PostNotification(7);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void ASlideCallDuringASlideIsDropped() {
        CompassScene scene = FeatureTests.Start();
        // Showing and then hiding settings at once drops the hide, leaving the panel at 0.
        // Likewise, hiding about during its 0.1 slide is ignored.
        scene.uiSetting.SetVisible(true);
        scene.uiSetting.SetVisible(false);
        UIAbout about = scene.uiSetting.uiAbout.GetComponent<UIAbout>();
        about.SetVisible(true);
        scene.Run(0.1f);
        about.SetVisible(false);
        scene.Run(1);
        Assert.Equal(0, scene.uiSetting.transform.localPosition.x);
        Assert.True(about.gameObject.activeSelf);
        Assert.Equal(0, about.transform.localPosition.x);
    }

    [Fact]
    public void BackgroundRingAndTextDirectionWrap() {
        CompassScene scene = FeatureTests.Start();
        // Seven background presses, five ring presses and three text-direction presses each wrap
        // back to the starting value.
        for (int i = 0; i < 7; i++) scene.Tap("btnSelect");
        for (int i = 0; i < 5; i++) scene.Tap("btnOutModeBg");
        FeatureTests.Tap(scene, "btnMenu");
        for (int i = 0; i < 3; i++) scene.Tap("btnTextDir");
        Assert.Equal("bg1", scene.uiMain.imgBg.sprite.name);
        Assert.True(scene.mainManager.outModelArr[0].activeSelf);
        Assert.Equal("自动", scene.uiSetting.labDir.text);
        Assert.Equal(0, scene.mainManager.textDirNum);
    }
}
