/*
 * Checks the eating, grabbing, present and recruiting jobs on a scripted Level. xUnit makes a new
 * instance per test, so each test starts from a fresh level built by NewLevel; food, items and
 * animals are brought into the player's reach with Level.Enter and taken out with Level.Exit, and
 * Play(n) advances frames so the abilities react. Mission.progress is static and is not reset
 * here, so the present tests compare against counts read before acting.
 */
using System.Linq;
using LANRIDOR;
using UnityEngine;
using Xunit;

public class JobTests
{
    private readonly Level level = AbilityTests.NewLevel();

    /// <summary>
    /// Gives 0 for a task type with no recorded progress yet, so before-and-after comparisons work
    /// on a first run.
    /// </summary>
    private static int Done(TaskType type) => Mission.progress.TryGetValue(type, out var done) ? done : 0;

    /// <summary>
    /// Builds an animal, adult or child, and simulates it entering the player's reach.
    /// </summary>
    private Animal AnimalInReach(string name, bool child)
    {
        var animal = Level.Animal(new GameObject(name), child);
        level.Enter(animal.gameObject);
        return animal;
    }

    [Fact]
    public void EatingRaisesStatsShowsProgressAndEndsWhenTheFoodIsEatenUp()
    {
        level.Play(1);
        level.health.Value = 50;
        level.satiety.Value = 10;
        level.heat.Value = 50;
        var food = Level.Food("food");
        level.Enter(food.gameObject);
        Assert.True(level.eat.active && level.eat.button.gameObject.activeSelf);

        // One frame of eating raises satiety from 10 to 30, health from 50 to about 52 and fills
        // the progress bar to 0.2, so four more frames finish the food.
        level.eat.Act();
        level.Play(1);
        Assert.InRange(level.health.Value, 52, 52.8f);
        Assert.Equal(30, level.satiety.Value);
        Assert.Same(level.eat.buttonSprite, UIController.Instance.progressBar.sprite);
        Assert.Equal(0.2f, UIController.Instance.progressBar.fillAmount, 3);

        level.Play(4);
        // The reference itself is not null after Destroy; only the stub's equality, where a
        // destroyed object equals null, makes this true, so Assert.Null would fail.
        Assert.True(food == null);
        Assert.Equal(70, level.heat.Value);
        // The eat ability is expected to go inactive one frame after the food is gone, not in the
        // same frame.
        level.Play(1);
        Assert.False(level.eat.active);
    }

    [Fact]
    public void SpecialFoodPaysTheReward()
    {
        level.Play(1);
        level.Enter(Level.Food("specialFood").gameObject);
        level.eat.Act();
        // Six frames are more than the five one meal takes, so the reward is paid by the end.
        level.Play(6);
        Assert.Equal(200, GameManager.Instance.money);
    }

    [Fact]
    public void FoodLeavingStopsEatingAndTheNextFoodInsideBecomesTheTarget()
    {
        level.Play(1);
        var first = Level.Food("food");
        var second = Level.Food("food");
        level.Enter(first.gameObject);
        level.Enter(second.gameObject);
        level.eat.Act();
        // The second food, entered last, is the one being eaten; its leaving stops the meal and
        // the still-present first food becomes the target.
        level.Exit(second.gameObject);
        Assert.False(level.eat.isEating);
        Assert.Same(first, level.eat.food);
    }

    [Fact]
    public void GrabCarriesFoodAndDropsIt()
    {
        level.Play(1);
        // Activating attack first makes the grab's effect on it visible: carrying switches attack
        // off, dropping switches it back on.
        level.attack.AddActivator(level.player);
        var eaten = Level.Food("food");
        level.Enter(eaten.gameObject);
        // The destroyed food stays entered, so grab must pass over it and take the live one.
        Object.Destroy(eaten.gameObject);
        var food = Level.Food("food");
        level.Enter(food.gameObject);
        Assert.True(level.grab.active);

        level.grab.Act();
        Assert.Same(level.mouth, food.transform.parent);
        Assert.True(food.GetComponent<Collider>().isTrigger);
        Assert.False(level.attack.active);
        Assert.Same(level.grab.releaseSprite, level.grab.buttonImage.sprite);
        Assert.Null(level.grab.presentInMouth);

        level.grab.Act();
        // The drop only shows after a frame: no parent, a solid collider again and the grab sprite
        // back.
        level.Play(1);
        Assert.Null(food.transform.parent);
        Assert.False(food.GetComponent<Collider>().isTrigger);
        Assert.True(level.attack.active);
        Assert.Same(level.grab.grabSprite, level.grab.buttonImage.sprite);
        level.grab.Act();
        Assert.Same(level.mouth, food.transform.parent);
        // No assertion follows: the last frame must just run without throwing for a non-player
        // grab that has no button image.
        level.grab.playerAbility = false;
        level.grab.buttonImage = null;
        level.Play(1);
    }

    [Fact]
    public void FoodReleasedBesideAChildFeedsItAndItGrowsUp()
    {
        level.Play(1);
        var child = AnimalInReach("Child", true);
        var food = Level.Food("food");
        level.Enter(food.gameObject);
        level.grab.Act();
        level.Play(1);
        // With a child in reach, the button offers feeding instead of releasing.
        Assert.Same(level.grab.feedSprite, level.grab.buttonImage.sprite);

        // Feeding sends the food far below the scene to y = -9999, hides the child ability and
        // lists it as grown.
        level.grab.Act();
        Assert.Equal(-9999, food.transform.position.y, 1);
        var childAbility = child.GetAbility<ChildAbility>();
        Assert.False(childAbility.gameObject.activeSelf);
        Assert.Contains(childAbility, level.makeChild.grownChilds);
        // Leaving and re-entering reach makes the grown child show up as a recruit, unlike the
        // unfed child in DeadAnimalsAndChildrenAreNotOffered.
        level.Exit(child.gameObject);
        level.Enter(child.gameObject);
        Assert.True(level.group.active);
    }

    [Fact]
    public void APresentFromThePileIsCarriedToAPresentPoint()
    {
        level.Play(1);
        var got = Done(TaskType.getPresent);
        var given = Done(TaskType.givePresent);
        level.Enter(Level.Item("Presents"));
        level.grab.Act();
        var present = level.grab.presentInMouth;
        Assert.Same(level.mouth, present.transform.parent);
        Assert.Equal(got + 1, Done(TaskType.getPresent));
        // An absolute count, not a difference, so it depends on progress left by earlier tests.
        Assert.Equal(2, AimControl.Instance.completedMissions);
        level.Play(1);
        // While carrying a present, grab stays off until a present point is in reach.
        Assert.False(level.grab.active);

        level.Enter(Level.Item("PresentPoint"));
        Assert.True(level.grab.active);
        level.grab.Act();
        Assert.True(present == null);
        Assert.Equal(given + 1, Done(TaskType.givePresent));
    }

    [Fact]
    public void ReStartPresentRecreatesTheCarriedPresentUnderTheMouth()
    {
        level.Play(1);
        level.Enter(Level.Item("Presents"));
        level.grab.Act();
        var present = level.grab.presentInMouth;
        // The replacement present is parented to the mouth and listed among grab's deactivators,
        // as the picked-up one keeps grab off.
        level.grab.ReStartPresent();
        Assert.NotSame(present, level.grab.presentInMouth);
        Assert.Same(level.mouth, level.grab.presentInMouth.transform.parent);
        Assert.Contains(level.grab.presentInMouth, level.grab.deactivators);
    }

    [Fact]
    public void RecruitingMakesAnAllyAndSavesTheCountUpToTheCap()
    {
        level.Play(1);
        var deer = AnimalInReach("Deer", false);
        Assert.True(level.group.active);
        level.group.Act();
        // The first recruit becomes an ally and the saved count goes from 0 to 1.
        Assert.True(deer.GetAbility<AllyAbility>().isAlly);
        Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
        Assert.Equal("You've got a new animal in your group!", GameManager.Instance.info);

        var fox = AnimalInReach("Fox", false);
        // With one ally already the cap is reached, so the fox is refused and the message asks for
        // an upgrade instead.
        level.group.Act();
        Assert.False(fox.GetAbility<AllyAbility>().isAlly);
        Assert.StartsWith("Upgrade your group ability", GameManager.Instance.info);
    }

    [Fact]
    public void DeadAnimalsAndChildrenAreNotOffered()
    {
        var dead = Level.Animal(new GameObject("Dead"), false);
        level.Play(1);
        // Health is zeroed only after the level has played a frame; neither the dead animal nor an
        // unfed child makes group active.
        dead.GetAbility<Health>().Value = 0;
        level.Enter(dead.gameObject);
        AnimalInReach("Child", true);
        Assert.False(level.group.active);
    }

    [Fact]
    public void RecruitingAGrownChildSavesTheChildCount()
    {
        level.Play(1);
        var child = Level.Animal(new GameObject("Child"), true);
        // Fed marks a child as grown; recruiting it saves childsCount and takes it off
        // grownChilds.
        level.makeChild.Fed();
        level.Enter(child.gameObject);
        level.group.Act();
        Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
        Assert.Empty(level.makeChild.grownChilds);
    }

    [Fact]
    public void WhenTheChosenAnimalLeavesTheOtherInReachIsRecruited()
    {
        level.Play(1);
        var deer = AnimalInReach("Deer", false);
        var fox = AnimalInReach("Fox", false);
        // The fox, entered last, is the chosen animal; once it leaves, the deer still in reach is
        // recruited.
        level.Exit(fox.gameObject);
        level.group.Act();
        Assert.True(deer.GetAbility<AllyAbility>().isAlly);
    }

    [Fact]
    public void TheSavedGroupIsRebuiltOnTheNextLevel()
    {
        var next = new Level(2);
        // Set after the level is built but before its first Play, which is when the group is
        // rebuilt from them.
        PlayerPrefs.SetInt("alliesCount", 3);
        PlayerPrefs.SetInt("childsCount", 1);
        var child = Level.Animal(new GameObject("Child"), true);
        next.player.transform.position = new Vector3(5, 0, 0);
        next.Play(1);

        var allies = next.group.allies;
        // Three saved allies include the one saved child: the existing child's AllyAbility comes
        // first, and the other two are new animals named Ally placed at the player's x of 5.
        Assert.Equal(3, allies.Count);
        Assert.Same(child.GetAbility<AllyAbility>(), allies[0]);
        Assert.All(allies, ally => Assert.True(ally.isAlly));
        Assert.All(allies.Skip(1), ally => Assert.Equal(("Ally", 5f), (ally.animal.gameObject.name, ally.animal.transform.position.x)));
    }
}
