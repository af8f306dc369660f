using System.Collections.Generic;
using UnityEngine;

public class MakeChildAbility : Ability
{
    public int childsCount;

    public List<ChildAbility> grownChilds = new List<ChildAbility>();

    protected override void Start()
    {
        base.Start();

        childsCount = PlayerPrefs.GetInt("childsCount");
    }

    /// <summary>
    /// The children in the scene grow up: their ChildAbility object switches off and they wait in
    /// grownChilds until they are recruited.
    /// </summary>
    public void Fed()
    {
        foreach (var child in FindObjectsOfType<ChildAbility>())
        {
            child.gameObject.SetActive(false);
            grownChilds.Add(child);
        }
    }

    public void RemoveGrownChild(ChildAbility child)
    {
        grownChilds.Remove(child);
    }
}
