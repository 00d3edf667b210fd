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
        Building.isBuilding = false;
        Scenes.Register();
    }

    /// <summary>A script's exception is logged and the frame goes on, as in Unity; no test may cause one.</summary>
    public void Dispose()
    {
        if (File.Exists(prefs)) File.Delete(prefs);
        Assert.Equal(0, Engine.exceptions);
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
    /// <summary>Turns the player and tilts the camera by the look axes, as the player's input comes in
    /// (each typed command followed by a frame), so that the view's centre is on the point.</summary>
    protected static void LookAt(Vector3 point)
    {
        Transform cam = Find("Player/Pivot/MainCamera").transform;
        Vector3 d = point - cam.position;
        float turn = (float)System.Math.Atan2(d.x, d.z) * Mathf.Rad2Deg - Find("Player").transform.eulerAngles.y;
        float tilt = (float)(-System.Math.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg) - cam.localEulerAngles.x;
        foreach (string line in new[] { "axis Mouse X " + Axis(turn), "axis Mouse X 0", "axis Mouse Y " + Axis(-tilt), "axis Mouse Y 0" })
        {
            Commands.Run(line);
            Engine.Frame(1f / 30f);
        }
    }

    /// <summary>The axis value that turns by the given angle, the shorter way round.</summary>
    static string Axis(float degrees)
    {
        degrees = ((degrees % 360 + 540) % 360) - 180;
        return (degrees / MouseLook.Sensitivity).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Puts an item in the bar with the given stored count; returns its slot.</summary>
    protected static int InBar(int id, string key, int count)
    {
        PlayerPrefs.SetInt(key, count);
        Assert.True(Inventory.AddNewToItemsPanel(id, count));
        return System.Array.IndexOf(Bar, id);
    }

    protected static void Tap(int slot) { Click("GameController", "ItemPanelSelect", slot.ToString()); }

    protected static GameObject Place(string piece, Vector3 at)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + piece), at, Quaternion.identity);
        Get<SaveManager>("GameController").CreateNew(piece, at, Vector3.zero);
        return go;
    }

    /// <summary>For long waits: hunger, thirst and sanity stop draining, so the player does not starve.</summary>
    protected static void KeepFed() { Stats.powerHungry = Stats.powerThirst = Stats.powerBrain = 0; }

    /// <summary>True when a message with that text is on screen (or still queued).</summary>
    protected static bool Shown(string text)
    {
        return MessageArray.message.Contains(text) || System.Linq.Enumerable.Any(Engine.Objects(), o => o.GetComponent<MessageBlock>() != null && o.GetComponent<MessageBlock>().message == text);
    }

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
