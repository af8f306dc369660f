/*
 * Checks ability behaviour on a scripted Level: each test builds a level with zeroed saved counts,
 * advances it with Play(n) frames, then drives abilities directly and asserts on the ability's
 * fields, its button and cooldown objects and the player's audio, animator and rigidbody. Test
 * parallelization is turned off for the whole assembly because PlayerPrefs is static and shared by
 * every test, here and in JobTests, which builds its levels through NewLevel too.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AbilityTests
{
    /// <summary>
    /// A level with nothing saved; the player wakes at its first Play.
    /// </summary>
    public static Level NewLevel(int index = 1)
    {
        // The saved recruit counts persist in PlayerPrefs across tests; zeroing them before the
        // level is built keeps earlier recruits from coming back as allies and lets recruit tests
        // expect a count of exactly 1.
        PlayerPrefs.SetInt("alliesCount", 0);
        PlayerPrefs.SetInt("childsCount", 0);
        return new Level(index);
    }

    /// <summary>
    /// Counts hook calls so the bar test can check that each crossing of lowValue fires its hook
    /// once.
    /// </summary>
    private class WatchedStat : StatAbility
    {
        public int low, normal;

        protected override void OnLowValue() => low++;

        protected override void OnNormalValue() => normal++;
    }

    private class CountingPassive : PassiveAbility
    {
        public int acts;

        public override void Act() => acts++;
    }

    [Fact]
    public void ActiveAbilityFollowsItsActivatorsAndDeactivators()
    {
        var level = NewLevel();
        level.Play(1);
        var attack = level.attack;
        var button = attack.button;
        // Passing true also searches inactive children; the cooldown object starts hidden, so
        // without it the lookup would miss it.
        var coolDown = button.GetComponentInChildren<btnCd>(true).gameObject;
        Assert.False(attack.gameObject.activeSelf || button.gameObject.activeSelf || coolDown.activeSelf);

        var enemy = new GameObject("Enemy");
        var other = new GameObject("Other");
        attack.AddActivator(enemy);
        attack.AddActivator(other);
        Assert.True(attack.gameObject.activeSelf && button.interactable && button.gameObject.activeSelf && coolDown.activeSelf);
        // One deactivator outweighs both activators: everything is hidden and the button stops
        // being interactable.
        attack.AddDeactivator(level.grab);
        Assert.False(attack.gameObject.activeSelf || button.interactable || button.gameObject.activeSelf || coolDown.activeSelf);
        attack.RemoveDeactivator(level.grab);
        attack.RemoveActivator(other);
        Assert.True(attack.active && button.gameObject.activeSelf);

        attack.Act();
        Assert.Same(attack.actionSound, level.player.audioSource.played.Single());

        Object.Destroy(enemy);
        // A destroyed object equals null in the stub; only after the following frame is the
        // ability expected to have no activator left and switch off.
        level.Play(1);
        Assert.False(attack.active || button.interactable || button.gameObject.activeSelf || coolDown.activeSelf);
    }

    [Fact]
    public void InTheMenuAStatValueDoesNotChange()
    {
        // Index 0 is the menu level, where health is expected to stay at 100 whatever is assigned.
        var level = NewLevel(0);
        level.Play(1);
        level.health.Value = 5;
        Assert.Equal(100, level.health.Value);
    }

    [Fact]
    public void StatValueIsClampedShownOnItsBarAndFiresHooksWhenItCrossesLowValue()
    {
        var level = NewLevel();
        var stat = level.Stat<WatchedStat>("Watched");
        stat.lowValue = 25;
        // Set before the first Play, when the player wakes; at level 0 the cap is 100.
        stat.perLevelStats = new[] { 100, 150 };
        level.Play(1);
        var bar = stat.statBar.GetComponent<Image>();

        stat.Value = 130;
        Assert.Equal(100, stat.Value);
        // Going from 100 to 10 crosses below 25 and fires OnLowValue once; 20 is still low, so no
        // second call, and the bar shows 20/100 = 0.2. Rising to 50 then fires OnNormalValue once.
        stat.Value = 10;
        stat.Value = 20;
        Assert.Equal(0.2f, bar.fillAmount, 3);
        Assert.Equal((1, 0), (stat.low, stat.normal));
        stat.Value = 50;
        Assert.Equal((1, 1), (stat.low, stat.normal));
        stat.Value = -5;
        Assert.Equal(0, stat.Value);
        Assert.Equal(0, bar.fillAmount);

        // UpdateLevel switches the cap to 150 and UpdateToMaxValue fills to it, so the bar reads
        // 150/150 = 1.
        stat.level = 1;
        stat.UpdateLevel();
        stat.UpdateToMaxValue();
        Assert.Equal(150, stat.Value);
        Assert.Equal(1, bar.fillAmount);
    }

    [Fact]
    public void PassiveAbilityActsAsItsRefreshTypeSaysUntilSwitchedOff()
    {
        var level = NewLevel();
        CountingPassive Passive(PassiveAbility.RefreshType type)
        {
            var passive = level.Ability<CountingPassive>(type.ToString());
            passive.type = type;
            return passive;
        }
        var everyFrame = Passive(PassiveAbility.RefreshType.Update);
        var timed = Passive(PassiveAbility.RefreshType.TimedDelay);
        timed.refreshTime = 0.1f;
        var delayed = Passive(PassiveAbility.RefreshType.Update);
        delayed.delay = 0.1f;
        var none = Passive(PassiveAbility.RefreshType.None);

        // Over ten frames Update acts every frame and None never; the timed and delayed ones act
        // less, as set by refreshTime and delay.
        level.Play(10);
        Assert.Equal((10, 2, 5, 0), (everyFrame.acts, timed.acts, delayed.acts, none.acts));

        // A deactivated object no longer acts, so five more frames leave the count at 10.
        everyFrame.gameObject.SetActive(false);
        level.Play(5);
        Assert.Equal(10, everyFrame.acts);
    }

    [Fact]
    public void JumpSpendsEnduranceAndSetsTheVelocity()
    {
        var level = NewLevel();
        level.jump.perLevelMultiplier = new[] { 1f, 1.5f };
        level.Play(1);

        level.jump.Act();
        Assert.Equal(90, level.endurance.Value);
        Assert.Equal("jump", level.player.animator.triggers.Last());
        Assert.Equal("(0, 5, 3)", level.player.GetComponent<Rigidbody>().velocity.ToString());

        // UpdateLevel picks multiplier 1.5, scaling each velocity component: 5 × 1.5 = 7.5 and 3 ×
        // 1.5 = 4.5.
        level.jump.level = 1;
        level.jump.UpdateLevel();
        level.jump.Act();
        Assert.Equal("(0, 7.5, 4.5)", level.player.GetComponent<Rigidbody>().velocity.ToString());
    }
}
