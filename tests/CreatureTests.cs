/*
 * Tests the shark and the land animals over simulated time. The shark bites the raft and a
 * swimmer, is driven off by spears and defense spikes, and dies and respawns. Animals wander,
 * chase and hurt the player, die, and are carved with the knife. Floor picks the first built floor
 * on layer 9.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatureTests : GameTest
{
    static GameObject Floor { get { return Engine.Objects().First(o => o.name == "Floor(Clone)" && o.layer == 9); } }

    [Fact]
    public void TheSharkBitesTheRaftRingsTheBellAndBreaksOffWhenSpeared()
    {
        StartGame();
        KeepFed();
        Touch("Shark/Head", "Floor(Clone)");
        Touch("Shark", "Floor(Clone)");
        Wait(3.1f);
        Assert.True(SharkAI.isAttack);
        Assert.Equal(SharkAI.SharkState.Attack, Get<SharkAI>("Shark").sharkState);
        Assert.Equal(70, Floor.GetComponent<FoundationHP>().HP);
        Assert.True(Shown(Localization.GetText("RaftDmg")));
        Assert.True(Get<Animation>("SharkBell/Bell").IsPlaying("Bell"));

        // Five spears make the shark break off, and the floor's HP stays at 70 over the next two
        // seconds, so no further bite lands.
        SharkAI.spearCount = 5;
        Wait(2f);
        Assert.False(SharkAI.isAttack || SharkHeadTrigger.canAttack);
        Assert.Equal(70, Floor.GetComponent<FoundationHP>().HP);
        Assert.False(Get<Animation>("SharkBell/Bell").IsPlaying("Bell"));
    }

    [Fact]
    public void TheSharkGoesForASwimmerAndDefenseSpikesHurtIt()
    {
        StartGame();
        KeepFed();
        Touch("Player", "Water");
        Wait(0.1f);
        Assert.True(Get<Water>("Water").isWater);
        Assert.Equal("Swimming", Get<AnimationManager>("Player").animationState.Method.Name);
        Assert.Equal(SharkAI.SharkState.AttackPlayer, Get<SharkAI>("Shark").sharkState);
        Touch("Shark/Head", "Player");
        Assert.Equal(85f, Stats.currentHealth);

        Place("Defense", new Vector3(2, 0.1f, 0));
        Touch("Shark", "Defense(Clone)");
        // Touching the spikes costs the shark health and ends its chase of the player.
        Assert.Equal(116, SharkAI.health);
        Assert.False(SharkAI.isAttackPlayer);
    }

    [Fact]
    public void ADeadSharkGivesMeatAndANewSharkComes()
    {
        StartGame();
        KeepFed();
        GameObject shark = Commands.Find("Shark", typeof(SharkAI));
        SharkAI.health = 0;
        Wait(0.5f);
        Assert.Equal(1, Pref("SharkMeat"));
        Assert.Contains(30, Bar);
        // SharkMeat still at 1 after the respawn shows the kill paid out only once.
        Wait(10f);
        Assert.False(shark);
        Assert.Equal(1, Pref("SharkMeat"));
        Assert.Single(Engine.Objects(), o => o.GetComponent<SharkAI>() != null);
        Assert.Equal(120, SharkAI.health);
    }

    [Fact]
    public void AnimalsWanderChaseAttackDieAndAreCarved()
    {
        StartGame();
        KeepFed();
        GameObject bear = Commands.Find("Bear", typeof(AnimalAI));
        Vector3 start = bear.transform.position;
        Wait(2f);
        Assert.NotEqual(start, bear.transform.position);

        Transform cam = Find("Player/Pivot/MainCamera").transform;
        Vector3 rest = cam.localPosition;
        // One unit up and four away, the player is in chase range: the bear runs and the camera is
        // shaken off its rest pose.
        Find("Player").transform.position = bear.transform.position + new Vector3(0, 1, 4);
        Wait(0.5f);
        Assert.True(bear.GetComponent<Animation>().IsPlaying("Run"));
        Assert.NotEqual(rest, cam.localPosition);
        Wait(5f);
        Assert.True(Vector3.Distance(bear.transform.position, Find("Player").transform.position) < 3);
        Assert.True(Stats.currentHealth < 100);

        // 200 damage kills the bear, which stays in the scene retagged EnemyDeath rather than
        // being removed.
        Click("Bear", "SetDamage", "200");
        Wait(0.1f);
        Assert.Equal("EnemyDeath", bear.tag);
        Assert.Single(Engine.Objects(), o => o.name == "Bear(Clone)");

        PlayerPrefs.SetInt("Knife", 1);
        // With a knife held, touching the carcass brings up the knife button.
        Touch("Player/ItemAbserb", "Bear");
        Assert.True(Find("UI/Buttons/KnifeButton").activeSelf);
        LookAt(bear.transform.position);
        Click("Player", "UseKnife");
        Wait(5.5f);
        Assert.Equal(2, Pref("AnimalMeat"));
        Assert.Equal(2, Pref("AnimalSkin"));
        Assert.False(bear);
        // Once the carving ends, the camera is back exactly at its rest pose.
        Assert.Equal(rest, cam.localPosition);

        // With no point of the NavMesh in reach, the animal stands and searches again each frame.
        var stranded = (GameObject)Object.Instantiate(Object.FindObjectOfType<AnimalGenerator>().animalPrefabs[0], new Vector3(160, 20, 160), Quaternion.identity);
        Wait(1f);
        Assert.Equal(new Vector3(160, 20, 160), stranded.transform.position);
    }
}
