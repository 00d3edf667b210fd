using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, empty prefs and the host's scenes.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "raft-tests-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.path = prefs;
        UnityEngine.Random.InitState(7);
        MessageArray.message.Clear();
        Hook.hooking = false;
        Float.hookSpeed = 0;
        Scenes.Register();
    }

    public void Dispose()
    {
        if (File.Exists(prefs)) File.Delete(prefs);
    }

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(1f / 30f);
        Engine.Frame(1f / 30f);
    }

    /// <summary>The game scene reached from the menu, as the player starts it.</summary>
    protected static void StartGame()
    {
        Load(0);
        Commands.Click("MainMenu", "Load");
        Wait(0.2f);
    }

    protected static void Wait(float seconds) { Engine.Run(seconds); }
    protected static GameObject Find(string path) { return Commands.Find(path); }
    protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    protected static void Click(string path, string method, string arg = null) { Commands.Click(path, method, arg); }
    protected static void Touch(string a, string b) { Commands.Touch(a, b); }
    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    protected static Inventory Inventory { get { return Get<Inventory>("GameController"); } }
    protected static PlayerStats Stats { get { return Get<PlayerStats>("Player"); } }

    /// <summary>The item ids in the bar (ItemPanel) or the backpack (InventoryPanel/Slots), -1 for an empty slot.</summary>
    protected static int[] Slots(string panel)
    {
        Transform t = Find(panel).transform;
        var ids = new int[t.childCount];
        for (int i = 0; i < ids.Length; i++) ids[i] = t.GetChild(i).GetComponent<Slot>().ID;
        return ids;
    }
    protected static int[] Bar { get { return Slots("UI/ItemPanel"); } }
    protected static int[] Backpack { get { return Slots("UI/InventoryPanel/Slots"); } }
}
