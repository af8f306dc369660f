/*
 * Lets the player gather other animals into a group. Outside scene 0, Start registers with the
 * trigger and rebuilds the group from PlayerPrefs. Existing children that carry an AllyAbility
 * join the group, and random ally prefabs are spawned for the rest of the saved count. CheckItem
 * picks one recruitable candidate, and Act recruits it if the level-based cap allows, saving the
 * new counts. UncheckItem drops a leaving candidate and falls back to another activator.
 */
using System.Collections.Generic;
using UnityEngine;
using LANRIDOR;

public class GetAllysAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;

    public AllyAbility ally;

    public List<AllyAbility> allies;

    public int alliesCount;

    private MakeChildAbility makeChildAbility;

    public int alliesPerLevel = 1;

    protected override void Start()
    {
        base.Start();

        // In scene 0 this early return leaves allies unset and skips trigger registration and
        // spawning.
        if (Application.loadedLevel == 0)
        {
            return;
        }

        allies = new List<AllyAbility>();
        triggerCollider.itemCheckers.Add(this);
        makeChildAbility = GetAbility<MakeChildAbility>();

        SpawnAllies();
    }

    private void SpawnAllies()
    {
        // GetInt returns 0 when the key has never been saved.
        alliesCount = PlayerPrefs.GetInt("alliesCount");

        if (makeChildAbility != null)
        {
            // This applies only when the animal can make children. Every ChildAbility in the scene
            // that also has an AllyAbility is bound to the owner.
            var childs = FindObjectsOfType<ChildAbility>();

            foreach (var child in childs)
            {
                var ally = child.GetAbility<AllyAbility>();

                if (ally != null)
                {
                    ally.SetAlly(animal);
                    allies.Add(ally);
                }
            }
        }

        var childsCount = PlayerPrefs.GetInt("childsCount");

        // Saved children already fill childsCount places, so only the remainder is spawned. For
        // example, alliesCount 5 with childsCount 2 spawns 3, and when childsCount is at least
        // alliesCount nothing is spawned.
        for (var i = childsCount; i < alliesCount; i++)
        {
            // Each spawn picks a random ally prefab and appears at the owner's position and
            // rotation.
            var goAlly = Instantiate(GamePrefabs.Instance.allys.RandomItem(), animal.transform.position, animal.transform.rotation) as GameObject;

            var allyAnimal = goAlly.GetComponent<Animal>();
            var ally = allyAnimal.GetAbility<AllyAbility>();
            // The fresh instance has not run Start yet, so ForceStart is called before SetAlly.
            ally.ForceStart();
            ally.SetAlly(animal);
            allies.Add(ally);
        }
    }

    public override void Act()
    {
        base.Act();

        // The cap is level * alliesPerLevel + 1. With level 2 and alliesPerLevel 1 the cap is 3,
        // and recruiting is refused once the group holds 3.
        if (allies.Count >= level * alliesPerLevel + 1)
        {
            Debug.Log("Allies overflow");
            GameManager.Instance.ShowInfo("Upgrade your group ability in shop to get more animals!");
            return;
        }

        // A candidate that is already an ally is skipped.
        if (ally != null && !ally.isAlly)
        {
            ally.SetAlly(animal);
            alliesCount++;
            PlayerPrefs.SetInt("alliesCount", alliesCount);
            // The recruited animal stops being an activator, so the button can go inactive if no
            // candidates remain.
            RemoveActivator(ally.animal.gameObject);
            allies.Add(ally);
			GameManager.Instance.ShowInfo("You've got a new animal in your group!");

            // A recruited child is added to the saved child count and removed from the
            // grown-children tracking.
            if (ally.GetAbility<ChildAbility>() != null)
            {
                makeChildAbility.childsCount++;
                PlayerPrefs.SetInt("childsCount", makeChildAbility.childsCount);
                makeChildAbility.RemoveGrownChild(ally.GetAbility<ChildAbility>());
            }
        }
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("ally"))
        {
            Animal itemAnimal = item.GetComponent<Animal>();

            if (itemAnimal != null)
            {
                AllyAbility itemAlly = itemAnimal.GetAbility<AllyAbility>();
                ChildAbility childAbility = itemAnimal.GetAbility<ChildAbility>();
                Health health = itemAnimal.GetAbility<Health>();

                // Only living animals that are not yet allies qualify. A child qualifies only once
                // its ChildAbility object is inactive.
                if (!itemAlly.isAlly && health.Value > 0)
                {
                    if (childAbility == null || !childAbility.gameObject.activeSelf)
                    {
                        AddActivator(item);
                        ally = itemAlly;
                    }
                }
            }

            // Every item tagged ally returns true, whether or not it was accepted.
            return true;
        }

        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("ally"))
        {
            RemoveActivator(item);
            ally = null;

            // Falls back to the animal of the first remaining activator that is not an ally yet.
            foreach (var activator in activators)
            {
                // The cast relies on the activators being the GameObjects added by CheckItem.
                var activatorAlly = ((GameObject)activator).GetComponent<Animal>().GetAbility<AllyAbility>();
                if (activatorAlly != null && !activatorAlly.isAlly)
                {
                    ally = activatorAlly;
                    break;
                }
            }
        }
    }
}
