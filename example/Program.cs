using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts level 1, presses each ability's button where a player would, then loads level 2, where
/// the saved group is rebuilt. After each step it prints what changed.
/// </summary>
public static class Program
{
    private static Level level;

    private static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Main()
    {
        level = new Level(1);
        level.Play(1);
        level.health.Value = 60;
        level.satiety.Value = 30;
        level.heat.Value = 70;
        Show("level 1, the player is hungry");

        var food = Level.Food("food");
        level.Enter(food.gameObject);
        level.eat.Act();
        level.Play(6);
        Show("eat food");

        var specialFood = Level.Food("specialFood");
        level.Enter(specialFood.gameObject);
        level.eat.Act();
        level.Play(6);
        Show("eat special food");

        food = Level.Food("food");
        level.Enter(food.gameObject);
        level.grab.Act();
        Show("grab food");
        level.grab.Act();
        level.Play(1);
        Show("release food");

        var child = Level.Animal(new GameObject("Child"), true);
        level.Enter(child.gameObject);
        level.grab.Act();
        level.Play(1);
        level.grab.Act();
        level.Exit(food.gameObject);
        level.Exit(child.gameObject);
        level.Play(1);
        Show("feed the child");

        var presents = Level.Item("Presents");
        level.Enter(presents);
        level.grab.Act();
        Show("pick up a present");
        var presentPoint = Level.Item("PresentPoint");
        level.Enter(presentPoint);
        level.grab.Act();
        Show("deliver the present");

        var ally = Level.Animal(new GameObject("Deer"), false);
        level.Enter(ally.gameObject);
        level.group.Act();
        Show("recruit a deer");
        level.group.level = 1;
        level.Enter(child.gameObject);
        level.group.Act();
        Show("group upgraded, recruit the grown child");

        level.jump.Act();
        Show("jump");

        level = new Level(2);
        Level.Animal(new GameObject("Child"), true);
        level.Play(1);
        Show("level 2, the saved group is rebuilt");
    }

    private static void Show(string step)
    {
        Mission.progress.TryGetValue(TaskType.getPresent, out var got);
        Mission.progress.TryGetValue(TaskType.givePresent, out var given);
        var now = new Dictionary<string, string>
        {
            ["health"] = level.health.Value.ToString("0.#"),
            ["satiety"] = level.satiety.Value.ToString("0.#"),
            ["heat"] = level.heat.Value.ToString("0.#"),
            ["endurance"] = level.endurance.Value.ToString("0.#"),
            ["money"] = LANRIDOR.GameManager.Instance.money.ToString(),
            ["info"] = LANRIDOR.GameManager.Instance.info,
            ["presents got"] = got.ToString(),
            ["presents given"] = given.ToString(),
            ["in mouth"] = level.grab.foodInMouth ? "food" : level.grab.presentInMouth ? "present" : "nothing",
            ["allies"] = string.Join(" ", level.group.allies.Select(a => a.animal.gameObject.name)),
            ["grown children"] = level.makeChild.grownChilds.Count.ToString(),
            ["children saved"] = PlayerPrefs.GetInt("childsCount").ToString(),
            ["velocity"] = level.player.GetComponent<Rigidbody>().velocity.ToString()
        };
        var changes = now.Where(pair => !shown.TryGetValue(pair.Key, out var value) || value != pair.Value);
        System.Console.WriteLine(step + ": " + string.Join(", ", changes.Select(pair => pair.Key + " " + pair.Value)));
        shown = now;
    }
}
