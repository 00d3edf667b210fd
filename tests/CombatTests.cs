/*
 * Tests weapons against the shark, animals, bombs and trees through the GameController, rifle and
 * cannon handlers. Each target is placed at a set distance in front of Eye, the camera's world
 * position. Health reads the animal's private animalHealth field by reflection. Before the next
 * attack, the previous target is moved far off so that only the intended one can be hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    static Vector3 Eye { get { return Find("Player/Pivot/MainCamera").transform.position; } }
    static GameObject Shark { get { return Commands.Find("Shark", typeof(SharkAI)); } }
    static GameObject Bear { get { return Commands.Find("Bear", typeof(AnimalAI)); } }
    static float Health(GameObject animal) { return (float)typeof(AnimalAI).GetField("animalHealth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(animal.GetComponent<AnimalAI>()); }

    [Fact]
    public void TheSpearHitsTheSharkAndTheAxeHitsAnimalsAndFellsPalms()
    {
        StartGame();
        KeepFed();
        Tap(InBar(11, "Spear", 1));
        Shark.transform.position = Eye + new Vector3(0, 0, 3);
        Click("GameController", "SpearAttack");
        Assert.Equal(105, SharkAI.health);
        Assert.Equal(1, SharkAI.spearCount);

        Tap(InBar(2, "Axe", 1));
        // The shark is sent far off so that the axe swing reaches the bear instead.
        Shark.transform.position = new Vector3(30, -2, 30);
        Bear.transform.position = Eye + new Vector3(0, 0, 1.2f);
        Click("GameController", "AxeAttack");
        Assert.Equal(142f, Health(Bear));

        // Places the player beside the palm; four axe swings turn it into a TreeItem that can be
        // picked up.
        Find("Player").transform.position = new Vector3(145, 1, 138.8f);
        GameObject palm = Engine.Objects().First(o => o.name == "Palm");
        for (int i = 0; i < 4; i++) Click("GameController", "AxeAttack");
        Assert.Equal("TreeItem", palm.tag);
        Wait(1f);
        Touch("Player/ItemAbserb", "Palm");
        Assert.Equal(8, Pref("BigWood"));
        Assert.Equal(27, Pref("Leaves"));
        Wait(10f);
        Assert.False(palm);
        GameObject young = Engine.Objects().Single(o => o.name == "PalmTreeNew(Clone)");
        Assert.Equal(new Vector3(145, 0, 140), young.transform.position);
        Assert.InRange(young.transform.localScale.y, 0.35f, 0.45f);
    }

    [Fact]
    public void TheRifleSpendsTwoBulletsAShotAndHitsSharksAnimalsAndBombs()
    {
        StartGame();
        Tap(InBar(63, "Rifle", 1));
        Wait(0.1f);
        PlayerPrefs.SetInt("Bullets", 4);
        Shark.transform.position = Eye + new Vector3(0, 0, 10);
        Click("Player/Pivot/MainCamera/Hand/Rifle", "RifleFire");
        // One shot taken with 4 bullets leaves 2, so a shot costs two bullets.
        Assert.Equal(2, Pref("Bullets"));
        Assert.Equal(70, SharkAI.health);
        // Fired again at once, the shot is refused and no bullets are spent; the 3.5 second waits
        // below outlast this cooldown.
        Click("Player/Pivot/MainCamera/Hand/Rifle", "RifleFire");
        Assert.Equal(2, Pref("Bullets"));

        Wait(3.5f);
        Shark.transform.position = new Vector3(30, -2, 30);
        Bear.transform.position = Eye + new Vector3(0, 0, 5);
        Click("Player/Pivot/MainCamera/Hand/Rifle", "RifleFire");
        // Spending the last two bullets deletes the Bullets key instead of storing 0.
        Assert.False(PlayerPrefs.HasKey("Bullets"));
        Assert.Equal(100f, Health(Bear));

        Wait(3.5f);
        Bear.transform.position = new Vector3(160, 0, 160);
        PlayerPrefs.SetInt("Bullets", 2);
        // A water bomb 6 units ahead is the target; a hit destroys it and spawns an Explosion.
        GameObject bomb = (GameObject)Object.Instantiate(Resources.Load("FloatItems/WaterBomb"), Eye + new Vector3(0, 0, 6), Quaternion.identity);
        Click("Player/Pivot/MainCamera/Hand/Rifle", "RifleFire");
        Wait(0.1f);
        Assert.False(bomb);
        Assert.NotNull(Find("Explosion(Clone)"));
    }

    [Fact]
    public void TheCannonReloadsCoresAndFiresAtTheNearestEnemy()
    {
        StartGame();
        KeepFed();
        Place("Cannon", new Vector3(2, 0.1f, 0));
        // Three cores are put in the bar, and the reload takes all of them, deleting the Core key.
        InBar(51, "Core", 3);
        Click("Cannon(Clone)", "ReloadGun");
        Assert.False(PlayerPrefs.HasKey("Core"));
        Assert.Equal(0.25f, Get<UnityEngine.UI.Image>("Cannon(Clone)/Panel/Progress").fillAmount);
        // The boar is put ahead of the cannon along +z, so the fired core must travel with
        // positive z velocity.
        Commands.Find("Boar", typeof(AnimalAI)).transform.position = new Vector3(2, 0, 10);
        Wait(4.5f);
        GameObject core = Commands.Find("Core(Clone)", typeof(Rigidbody));
        Assert.True(core.GetComponent<Rigidbody>().velocity.z > 1);
        Assert.Equal(0.19f, Get<UnityEngine.UI.Image>("Cannon(Clone)/Panel/Progress").fillAmount);
    }
}
