using System;
using System.IO;
using Meldedex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the game as the program does and plays typed commands.</summary>
static class Play
{
    static Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".txt"));
    }

    /// <summary>A new launch of the program; a fresh one starts without saved values.</summary>
    public static void Launch(bool fresh = true)
    {
        Engine.Quit();
        // The program starts anew: Gamedeploy's fields hold their first values.
        Gamedeploy.Prestige = 0;
        Gamedeploy.Silver = 100;
        Gamedeploy.Exp = 500;
        Gamedeploy.Resourceful = Gamedeploy.Character = Gamedeploy.Deyi = Gamedeploy.Knowledge = Gamedeploy.Popular = 20;
        if (fresh)
        {
            PlayerPrefs.DeleteAll();
        }
        MainScene.Load();
        Engine.Frame();
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    public static GameObject Slot(int index) => Synthesis.Instance.m_AllCarrier[index];

    public static string Unit(int index) => Slot(index).transform.childCount == 0 ? "" : Slot(index).transform.GetChild(0).Find("Text").GetComponent<UnityEngine.UI.Text>().text;
}
