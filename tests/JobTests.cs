/*
 * Plays through each job with the console's own command strings through Play.Run, then checks
 * script statics, PlayerPrefs values and UI texts. Each test begins with Play.Launch. The tests
 * treat Launch(false) as a relaunch over the stored PlayerPrefs, expecting saved values to come
 * back.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Meldedex;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, played through the start's commands.</summary>
public class JobTests
{
    static MainBg Main => MainBg.Instance;

    [Fact]
    public void Launch_FirstTimeScreenShowsAndStartingValuesAreSaved()
    {
        Play.Launch();
        Assert.True(Main.m_FristBG.activeSelf);
        // Start values by key: rank 0, silver 100, exp 500, and 20 for each of the five
        // attributes.
        Assert.Equal(new[] { 0, 100, 500, 20, 20, 20, 20, 20 },
            new[] { "官阶", "白银", "阅历", "智谋", "品行", "德艺", "学识", "民心" }.Select(PlayerPrefs.GetInt));
        Play.Run("click m_BeginBtn", "click CloseFrist");
        Assert.False(ReadJson.Instance.m_BeginBG.activeSelf);
        Assert.False(Main.m_FristBG.activeSelf);
    }

    [Fact]
    public void PlayerInfo_KeepsRankSilverAndExpCurrent()
    {
        Play.Launch();
        Gamedeploy.Silver = 777;
        // One frame of waiting plus the command's trailing frame, so PlayerInfo's Update has run
        // after Silver changed.
        Play.Run("wait 0.02");
        Assert.Equal(new[] { "将士", "777", "500" },
            new[] { PlayerInfo.Instance.PostText.text, PlayerInfo.Instance.SilverText.text, PlayerInfo.Instance.Exp.text });
    }

    [Fact]
    public void Muster_PaysTheRankRewardAfterTwentySeconds()
    {
        Play.Launch();
        // 19.9 s becomes 19.92 s of game time, just under the 20 s muster, so no exp is paid yet
        // and the three buttons stay disabled.
        Play.Run("click m_BeginBtn", "click Pointsoldier_btn", "wait 19.9");
        Assert.True(Main.Pointsoldier_BG.activeSelf);
        Assert.False(Main.Pointsoldier_btn.interactable || Main.Sentiment_btn.interactable || Main.Training_btn.interactable);
        Assert.Equal(500, Gamedeploy.Exp);
        Play.Run("wait 5");
        // The exp rises from 500 to 600, the muster reward at rank 0.
        Assert.Equal(600, PlayerPrefs.GetInt("阅历"));
        Assert.False(Main.Pointsoldier_BG.activeSelf);
        Assert.True(Main.Pointsoldier_btn.interactable && Main.Sentiment_btn.interactable && Main.Training_btn.interactable);
    }

    [Fact]
    public void Study_PaysExpForPointsInItsAttribute()
    {
        Play.Launch();
        Play.Run("click m_BeginBtn", "click Artofwar_btn", "click Etiquette_btn", "click Moral_btn", "click History_btn");
        // Each study costs 100 exp (500 down to 100) and adds between 1 and 5 points to its
        // attribute.
        Assert.Equal(100, Gamedeploy.Exp);
        Assert.All(new[] { Gamedeploy.Resourceful, Gamedeploy.Character, Gamedeploy.Deyi, Gamedeploy.Knowledge }, a => Assert.InRange(a, 21, 25));
    }

    [Fact]
    public void MilitaryOrders_ShowRanksAndAttributesAgainstTheThreshold()
    {
        Play.Launch();
        Play.Run("click m_BeginBtn", "click Militaryorder_btn");
        MilitaryPanple panel = Main.Militaryorder_BG.GetComponentsInChildren<MilitaryPanple>()[0];
        Assert.Equal("将士 校尉 智谋:20/100 民心:20/100",
            string.Join(" ", panel.currenttext.text, panel.nexttext.text, panel.alltext[0].text, panel.alltext[4].text));
        Play.Run("click CloseMilitaryorder_btn");
        Assert.False(Main.Militaryorder_BG.activeSelf);
    }

    [Fact]
    public void Property_ShowsRankAndAttributes()
    {
        Play.Launch();
        Play.Run("click m_BeginBtn", "click Property_btn");
        PropPanle panel = Main.Property_BG.GetComponentsInChildren<PropPanle>()[0];
        Assert.Equal("官阶：将士 智谋:20 民心:20", string.Join(" ", panel.post.text, panel.m_AllText[0].text, panel.m_AllText[4].text));
        Play.Run("click CloseProperty_btn");
        Assert.False(Main.Property_BG.activeSelf);
    }

    [Fact]
    public void Promotion_RaisesTheRankAndTakesTheThreshold()
    {
        Play.Launch();
        // With every attribute at 120 the promotion can pass, and it takes 100 from each, leaving
        // Popular at 20.
        Gamedeploy.Resourceful = Gamedeploy.Character = Gamedeploy.Deyi = Gamedeploy.Knowledge = Gamedeploy.Popular = 120;
        Play.Run("click m_BeginBtn", "click Promotion_btn");
        Assert.Equal(1, PlayerPrefs.GetInt("官阶"));
        Assert.Equal(20, Gamedeploy.Popular);
        Assert.Equal("阅历：500", Main.History_text.text);
        Play.Launch(false);
        Assert.Equal("阅历：500", Main.Artofwar_text.text);
    }

    [Fact]
    public void People_AnEventAfterThirtySecondsAndAChoiceGrantsItsReward()
    {
        Play.Launch();
        // 29.5 s is short of the 30 s event, so the story is still empty; one more second brings
        // it.
        Play.Run("click m_BeginBtn", "click Sentiment_btn", "wait 29.5");
        Publicsentiment events = Publicsentiment.Instance;
        Assert.True(events.gameObject.activeSelf && !Main.gameObject.activeSelf);
        Assert.Equal("", events.m_StoryText.text);
        Play.Run("wait 1");
        int story = Gamedeploy.m_stor.IndexOf(events.m_StoryText.text);
        Assert.InRange(story, 0, Gamedeploy.m_stor.Count - 1);
        // Option A is chosen unless its cost names silver, because only option B is free then;
        // free also indexes that option's reward.
        int free = Gamedeploy.m_Consume[story][0].Contains("白银") ? 1 : 0;
        Play.Run(free == 0 ? "click m_SelectA" : "click m_SelectB");
        Assert.True(Main.gameObject.activeSelf && !events.gameObject.activeSelf);
        int reward = int.Parse(Regex.Replace(Gamedeploy.m_reward[story][free], "[^0-9]", ""));
        // 520 is the start exp of 500 plus the start Popular of 20. The reward's digits are
        // compared against the sum, because the reward may go to either value.
        Assert.Equal(520 + reward, Gamedeploy.Exp + Gamedeploy.Popular);
    }

    [Fact]
    public void Training_PaysExpForALevelOneUnitAndStopsTheHourlyTimer()
    {
        Play.Launch();
        // Leaving and re-entering comes before the first training; training a level-one unit
        // spends all 500 exp, and the hourly income shows 5.
        Play.Run("click m_BeginBtn", "click Training_btn", "click m_Back_btn", "click Training_btn", "click m_Training_btn");
        Assert.False(Main.gameObject.activeSelf);
        Assert.Equal("Lv:1 one 5 0", string.Join(" ", Play.Unit(0), Play.Slot(0).tag, Synthesis.Instance.m_TimeObtain.text, Gamedeploy.Exp));
        // With no exp left, the second training adds nothing, and after more than an hour on this
        // screen silver is still the start value of 100.
        Play.Run("click m_Training_btn", "wait 3601");
        Assert.Equal("zero", Play.Slot(1).tag);
        Assert.Equal(100, Gamedeploy.Silver);
    }

    [Fact]
    public void Drag_MergesMovesAndSellsUnits()
    {
        Play.Launch();
        // 2000 exp pays for four trainings at 500 each.
        Gamedeploy.Exp = 2000;
        Play.Run("click m_BeginBtn", "click Training_btn", "click m_Training_btn", "click m_Training_btn", "click m_Training_btn", "click m_Training_btn");
        Play.Slot(0).transform.GetChild(0).GetComponent<PropDrag>().OnBeginDrag(null);
        Assert.True(Synthesis.Instance.m_TempImage.gameObject.activeSelf);
        // Dropping slot 0 onto the unit in slot 1 merges two level-one units into Lv:2, and
        // dropping slot 2 onto empty slot 4 moves the unit.
        Play.Run("drag 0 1", "drag 2 4");
        Assert.False(Synthesis.Instance.m_TempImage.gameObject.activeSelf);
        Assert.Equal(new[] { "", "Lv:2", "", "Lv:1", "Lv:1" }, Enumerable.Range(0, 5).Select(Play.Unit));
        Assert.Equal(new[] { "zero", "two", "zero", "one", "one" }, Enumerable.Range(0, 5).Select(i => Play.Slot(i).tag));
        PropDrag unit = Play.Slot(3).transform.GetChild(0).GetComponent<PropDrag>();
        unit.OnBeginDrag(null);
        // An end of drag with no pointerEnter leaves the unit in its slot but still hides the drag
        // image.
        unit.OnEndDrag(new UnityEngine.EventSystems.PointerEventData());
        Assert.False(Synthesis.Instance.m_TempImage.gameObject.activeSelf);
        Assert.Equal("Lv:1", Play.Unit(3));
        // Selling the Lv:2 unit adds 10 silver, and the hourly income falls to the two remaining
        // level-one units at 5 each.
        Play.Run("drag 1 sell");
        Assert.Equal("", Play.Unit(1));
        Assert.Equal("zero", Play.Slot(1).tag);
        Assert.Equal(110, Gamedeploy.Silver);
        Assert.Equal("10", Synthesis.Instance.m_TimeObtain.text);
    }

    [Fact]
    public void BackFromTraining_SavesUnitsAndPaysTheHourlyIncome()
    {
        Play.Launch();
        Gamedeploy.Exp = 1000;
        Play.Run("click m_BeginBtn", "click Training_btn", "click m_Training_btn", "click m_Training_btn",
            "click m_Back_btn", "click Training_btn", "drag 0 sell", "click m_Back_btn");
        Assert.True(Main.gameObject.activeSelf && !Synthesis.Instance.gameObject.activeSelf);
        Assert.NotEqual("", PlayerPrefs.GetString("退出时间"));
        Play.Run("wait 3590");
        // The sale accounts for 105; 20 more seconds add the hourly 5.
        Assert.Equal(105, Gamedeploy.Silver);
        Play.Run("wait 20");
        Assert.Equal(110, Gamedeploy.Silver);
        Play.Launch(false);
        Assert.Equal(new[] { "", "Lv:1" }, new[] { Play.Unit(0), Play.Unit(1) });
        Assert.Equal("5", Synthesis.Instance.m_TimeObtain.text);
    }

    [Fact]
    public void OfflineSilver_PaysTheHourlyIncomeForEachWholeHourAway()
    {
        Play.Launch();
        PlayerPrefs.SetInt("金钱", 10);
        // 3.5 hours away at 10 an hour pays 3 whole hours: 100 + 30 = 130.
        PlayerPrefs.SetString("退出时间", (DateTime.Now - TimeSpan.FromHours(3.5)).ToString());
        Play.Launch(false);
        Assert.Equal(130, Gamedeploy.Silver);
    }

    [Fact]
    public void EventTable_IsReadFromDeployJson()
    {
        Play.Launch();
        // Row 0 of the event table must match the Gamedeploy tables for story, choice and
        // probability.
        Data data = ReadJson.Instance.GetTextdata(0);
        Assert.Equal(Gamedeploy.m_stor[0], data.m_Event);
        Assert.Contains(Gamedeploy.m_select[0][1], data.m_Select[0]);
        Assert.Equal(Gamedeploy.m_Probability[0].ToString(), data.Galv);
    }
}
