/*
 * Each test starts a new launch through Play, sets Gamedeploy fields directly, plays typed
 * commands and checks the values or screens that result. Launch resets the fields to their first
 * values, so a value that survives a later launch can only have come from saved data. The test
 * runner does not run these tests in parallel, so each test has the game's shared state to itself.
 */
using System;
using System.Linq;
using Meldedex;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Launch_ALaterLaunchLoadsWhatWasSaved()
    {
        // The first launch is fresh; the second keeps saved values. Launch resets Silver to 100,
        // so reading 999 afterwards shows that SaveData stored it and the later launch loaded it.
        Play.Launch();
        Gamedeploy.Silver = 999;
        Gamedeploy.SaveData();
        Play.Launch(false);
        Assert.Equal(999, Gamedeploy.Silver);
        Assert.False(MainBg.Instance.m_FristBG.activeSelf);
    }

    [Fact]
    public void Study_PriceAndGainFollowTheRank_ShortExpGainsNothing()
    {
        Play.Launch();
        Gamedeploy.Prestige = 1;
        Gamedeploy.Exp = 600;
        // With Prestige 1, a study costs 500 Exp, which takes 600 down to 100, and raises
        // Resourceful by between 5 and 10.
        Play.Run("click m_BeginBtn", "click Artofwar_btn");
        Assert.Equal(100, Gamedeploy.Exp);
        Assert.InRange(Gamedeploy.Resourceful, 25, 30);
        // With only 100 Exp left, a second study is refused, and neither Exp nor Character
        // changes.
        Play.Run("click Etiquette_btn");
        Assert.Equal(100, Gamedeploy.Exp);
        Assert.Equal(20, Gamedeploy.Character);
    }

    [Fact]
    public void Promotion_BelowTheThresholdChangesNothing()
    {
        Play.Launch();
        // Popular stays at its launch value of 20, so the promotion threshold is not reached even
        // with the other four attributes at 100.
        Gamedeploy.Resourceful = Gamedeploy.Character = Gamedeploy.Deyi = Gamedeploy.Knowledge = 100;
        Play.Run("click m_BeginBtn", "click Promotion_btn");
        Assert.Equal(0, Gamedeploy.Prestige);
        Assert.Equal(100, Gamedeploy.Resourceful);
        Assert.Equal("阅历：100", MainBg.Instance.Artofwar_text.text);
    }

    [Fact]
    public void Events_DrawOnlyIndexesThatHaveAStory()
    {
        Play.Launch();
        // Both random draws are repeated 1000 times to make it likely that an index outside the
        // story list would show up.
        for (int i = 0; i < 1000; i++)
        {
            Assert.InRange(Gamedeploy.GetRandomIndex(), 0, Gamedeploy.m_stor.Count - 1);
            Assert.InRange(ReadJson.Instance.GetRandomIndex(), 0, Gamedeploy.m_stor.Count - 1);
        }
    }

    [Fact]
    public void EventScreen_KeyWDraws_ShortSilverIsRefused_BackReturns()
    {
        Play.Launch();
        Play.Run("click m_BeginBtn", "click Sentiment_btn", "key W");
        int story = Gamedeploy.m_stor.IndexOf(Publicsentiment.Instance.m_StoryText.text);
        Assert.InRange(story, 0, Gamedeploy.m_stor.Count - 1);
        Gamedeploy.Silver = 0;
        // Whichever option costs silver is chosen, so the choice must be refused.
        Play.Run(Gamedeploy.m_Consume[story][0].Contains("白银") ? "click m_SelectA" : "click m_SelectB");
        Assert.True(Publicsentiment.Instance.gameObject.activeSelf);
        // A refused choice leaves Exp at 500 and Popular at 20, which add up to 520.
        Assert.Equal(520, Gamedeploy.Exp + Gamedeploy.Popular);
        Play.Run("click m_Back_btn");
        Assert.True(MainBg.Instance.gameObject.activeSelf && !Publicsentiment.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void Training_NoFreeSlotSpendsNothing()
    {
        Play.Launch();
        // There is enough Exp for one more training than there are slots. A click with no free
        // slot must spend nothing, so exactly 500 Exp is left.
        Gamedeploy.Exp = 500 * (MainScene.Slots + 1);
        Play.Run("click m_BeginBtn", "click Training_btn");
        for (int i = 0; i <= MainScene.Slots; i++)
        {
            Play.Run("click m_Training_btn");
        }
        Assert.Equal(500, Gamedeploy.Exp);
        Assert.Equal((5 * MainScene.Slots).ToString(), Synthesis.Instance.m_TimeObtain.text);
    }

    [Fact]
    public void Drag_UnitsOfOtherLevelsOrLevelEightStayPut()
    {
        Play.Launch();
        Gamedeploy.Exp = 1500;
        // Two trainings are merged into a Lv:2 unit in slot 1. The third training puts a Lv:1 unit
        // in slot 0, and dragging it onto the Lv:2 unit changes nothing.
        Play.Run("click m_BeginBtn", "click Training_btn", "click m_Training_btn", "click m_Training_btn", "drag 0 1", "click m_Training_btn", "drag 0 1");
        Assert.Equal(new[] { "Lv:1", "Lv:2" }, new[] { Play.Unit(0), Play.Unit(1) });
        foreach (GameObject slot in new[] { Play.Slot(0), Play.Slot(1) })
        {
            slot.tag = slot.transform.GetChild(0).tag = "eight";
        }
        Play.Run("drag 0 1");
        Assert.Equal(new[] { "eight", "eight" }, new[] { Play.Slot(0).tag, Play.Slot(1).tag });
        Assert.Equal(2, Play.Slot(0).transform.childCount + Play.Slot(1).transform.childCount);
    }

    [Fact]
    public void OfflineSilver_UnderAnHourTheTimerRunsOut_PayIsCappedAtADay()
    {
        Play.Launch();
        PlayerPrefs.SetInt("金钱", 10);
        PlayerPrefs.SetString("退出时间", (DateTime.Now - TimeSpan.FromMinutes(30)).ToString());
        Play.Launch(false);
        Assert.Equal(100, Gamedeploy.Silver);
        // 1810 seconds covers the half hour left of the hour plus a 10-second margin. After the
        // wait, Silver goes from 100 to 110.
        Play.Run("wait 1810");
        Assert.Equal(110, Gamedeploy.Silver);
        // Three days offline are paid as 86400 seconds, which is one day.
        Assert.Equal(86400, ReadJson.Instance.GetFloatOuttime(TimeSpan.FromDays(3)));
    }
}
