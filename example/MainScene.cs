/*
 * Builds every object the scripts use in one call to Load and fills each script field with the
 * object that bears its name, so the scripts run without a scene file. A script added to an active
 * object is woken by AddComponent before Load has filled its fields, so those fields are ready
 * only from Start on. Creation order decides stacking. The begin screen is made last and covers
 * everything while it is shown, and the training screen is made first, so it sits under the main
 * screen.
 */
using System.Linq;
using Meldedex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene, built in code in place of the engine's scene: every object that a script's
/// field names, named after that field and wired as the scripts expect. Roots made later are
/// drawn over those made before.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Number of unit slots on the training screen; Program.Drag accepts only slot numbers below
    /// this, 0 to 5, because it checks them against the array built from it.
    /// </summary>
    public const int Slots = 6;

    public static void Load()
    {
        // 练兵界面，开场时在主界面之下，好让存下的兵和每小时白银先载入
        GameObject training = NewScreen("m_SynthesisBG", true);
        Synthesis synthesis = training.AddComponent<Synthesis>();
        // The slots are active children of the training screen named m_AllCarrier0 to
        // m_AllCarrier5, and a unit is found as a slot's first child.
        synthesis.m_AllCarrier = Enumerable.Range(0, Slots).Select(i => New("m_AllCarrier" + i, training)).ToArray();
        foreach (GameObject slot in synthesis.m_AllCarrier)
        {
            // Every slot starts with the tag name of m_LevelType.zero; the tests read "zero" for
            // an empty slot and "one" or "two" for a slot holding a unit of that level.
            slot.tag = m_LevelType.zero.ToString();
        }
        synthesis.m_TimeObtain = NewText("m_TimeObtain", training);
        synthesis.m_Training_btn = NewButton("m_Training_btn", training);
        synthesis.m_Sell_btn = NewButton("m_Sell_btn", training);
        // Program.Drag drops onto this object for "drag N sell", and Show prints the tag beside
        // the button's name.
        synthesis.m_Sell_btn.tag = "sell";
        // Made hidden; the tests expect it to show while a unit is being dragged and to hide again
        // after any drop.
        synthesis.m_TempImage = New("m_TempImage", training, false).AddComponent<Image>();
        synthesis.m_Back_btn = NewButton("m_Back_btn", training);
        // Arms is a complete unit: an Image with a sprite, a PropDrag, and a child Text named
        // "Text". It is built inactive, so its PropDrag is not woken here.
        synthesis.Arms = New("Arms", training, false);
        synthesis.Arms.AddComponent<Image>().sprite = new Sprite();
        synthesis.Arms.AddComponent<PropDrag>();
        NewText("Text", synthesis.Arms);

        // 主界面
        GameObject main = NewScreen("MainBg", true);
        synthesis.m_GameBG = main;
        MainBg mainBg = main.AddComponent<MainBg>();
        mainBg.m_SynthesisBG = training;
        // Built hidden under main, with its close button inside it, so CloseFrist can be clicked
        // only while this panel is shown.
        mainBg.m_FristBG = New("m_FristBG", main, false);
        mainBg.CloseFrist = NewButton("CloseFrist", mainBg.m_FristBG);
        mainBg.Pointsoldier_btn = NewButton("Pointsoldier_btn", main);
        mainBg.Militaryorder_btn = NewButton("Militaryorder_btn", main);
        mainBg.Property_btn = NewButton("Property_btn", main);
        mainBg.Artofwar_btn = NewButton("Artofwar_btn", main);
        // Each of the four study buttons carries its own text child; the tests expect these texts
        // to change after a promotion and to come back after a relaunch.
        mainBg.Artofwar_text = NewText("Artofwar_text", mainBg.Artofwar_btn.gameObject, "阅历：100");
        mainBg.Etiquette_btn = NewButton("Etiquette_btn", main);
        mainBg.Etiquette_text = NewText("Etiquette_text", mainBg.Etiquette_btn.gameObject, "阅历：100");
        mainBg.Moral_btn = NewButton("Moral_btn", main);
        mainBg.Moral_text = NewText("Moral_text", mainBg.Moral_btn.gameObject, "阅历：100");
        mainBg.History_btn = NewButton("History_btn", main);
        mainBg.History_text = NewText("History_text", mainBg.History_btn.gameObject, "阅历：100");
        mainBg.Sentiment_btn = NewButton("Sentiment_btn", main);
        mainBg.Training_btn = NewButton("Training_btn", main);
        mainBg.Promotion_btn = NewButton("Promotion_btn", main);
        mainBg.Pointsoldier_BG = New("Pointsoldier_BG", main, false);
        mainBg.TimeingIamge = New("TimeingIamge", mainBg.Pointsoldier_BG).AddComponent<Image>();
        mainBg.Militaryorder_BG = New("Militaryorder_BG", main, false);
        // The panel and its texts live under a hidden background, so MilitaryPanple is not woken
        // until that background is shown; the tests read alltext entries 0 and 4.
        MilitaryPanple military = New("MilitaryPanple", mainBg.Militaryorder_BG).AddComponent<MilitaryPanple>();
        military.currenttext = NewText("currenttext", military.gameObject);
        military.nexttext = NewText("nexttext", military.gameObject);
        military.alltext = Enumerable.Range(0, 5).Select(i => NewText("alltext" + i, military.gameObject)).ToArray();
        mainBg.CloseMilitaryorder_btn = NewButton("CloseMilitaryorder_btn", mainBg.Militaryorder_BG);
        mainBg.Property_BG = New("Property_BG", main, false);
        PropPanle property = New("PropPanle", mainBg.Property_BG).AddComponent<PropPanle>();
        property.post = NewText("post", property.gameObject);
        property.m_AllText = Enumerable.Range(0, 5).Select(i => NewText("m_AllText" + i, property.gameObject)).ToArray();
        mainBg.CloseProperty_btn = NewButton("CloseProperty_btn", mainBg.Property_BG);

        // PlayerInfo is a root with no Image, so Program.Shown never treats it as covering the
        // roots made before it.
        PlayerInfo info = New("PlayerInfo", null).AddComponent<PlayerInfo>();
        info.PostText = NewText("PostText", info.gameObject);
        info.SilverText = NewText("SilverText", info.gameObject);
        info.Exp = NewText("Exp", info.gameObject);

        // 民情界面
        GameObject events = NewScreen("Pubilcsentimentbg", false);
        Publicsentiment sentiment = events.AddComponent<Publicsentiment>();
        mainBg.Pubilcsentimentbg = events;
        sentiment.m_StoryText = NewText("m_StoryText", events);
        sentiment.m_SelectA = NewButton("m_SelectA", events);
        sentiment.m_SelectAText = NewText("m_SelectAText", sentiment.m_SelectA.gameObject);
        sentiment.m_SelectB = NewButton("m_SelectB", events);
        sentiment.m_SelectBText = NewText("m_SelectBText", sentiment.m_SelectB.gameObject);
        sentiment.m_Bar = New("m_Bar", events).AddComponent<Image>();
        sentiment.m_Back_btn = NewButton("m_Back_btn", events);
        sentiment.m_MainBG = main;

        ReadJson readJson = New("ReadJson", null).AddComponent<ReadJson>();
        readJson.m_synthesis = synthesis;
        // The begin screen is the last root and has an Image, so until it is hidden no earlier
        // button is shown; the tests always click m_BeginBtn first.
        readJson.m_BeginBG = NewScreen("m_BeginBG", true);
        readJson.m_BeginBtn = NewButton("m_BeginBtn", readJson.m_BeginBG);
    }

    /// <summary>
    /// Parent and active state are set before New returns, and components are added only after
    /// that, so each script wakes against its final parent; a null parent leaves the object a root.
    /// </summary>
    static GameObject New(string name, GameObject parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    /// <summary>A full screen: its Image covers the roots made before it.</summary>
    static GameObject NewScreen(string name, bool active)
    {
        GameObject screen = New(name, null, active);
        // This Image is what Program.Shown looks for when it decides that one root covers another.
        screen.AddComponent<Image>();
        return screen;
    }

    static Button NewButton(string name, GameObject parent) => New(name, parent).AddComponent<Button>();

    static Text NewText(string name, GameObject parent, string text = "")
    {
        Text component = New(name, parent).AddComponent<Text>();
        component.text = text;
        return component;
    }
}
