/*
 * Lets an animal carry things in its mouth: food, and a present that is picked up near a present
 * item and delivered at a present point. CheckItem and UncheckItem track food, nearby children and
 * present-related tagged items from the trigger, adjusting activators, deactivators and flags. Act
 * handles the present first, then toggles food: it grabs the current food, or releases it, feeding
 * children when any are tracked. A carried present is a deactivator of this ability until a
 * present point is in range. Update prunes destroyed deactivators and keeps the player's button
 * sprite in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GrabAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;

    public Transform mouth;

    public Image buttonImage;

    public Sprite grabSprite;
    public Sprite releaseSprite;
    public Sprite feedSprite;

    private EatAbility eatAbility;

    private AttackAbility attackAbility;

    private MakeChildAbility makeChildAbility;

    /// <summary>
    /// This list exists only when the animal can make children. Every use first checks childs or
    /// makeChildAbility.
    /// </summary>
    private List<ChildAbility> childs;

    /// <summary>
    /// This is the candidate under the trigger, as distinct from foodInMouth, which is the food
    /// being carried.
    /// </summary>
    private Food food;

    public Food foodInMouth;

    public GameObject presentInMouth;

    public bool isPresentInMouth = false;

    public GameObject presentPrefab;
	
    /// <summary>
    /// isPresent is true while a present item is in range. isPresentZone is true while a present
    /// point is in range and a present is being carried.
    /// </summary>
    private bool isPresent = false;
    private bool isPresentZone = false;

    protected override void Start()
    {
        base.Start();

        eatAbility = GetAbility<EatAbility>();
        attackAbility = GetAbility<AttackAbility>();

        triggerCollider.itemCheckers.Add(this);

        makeChildAbility = GetAbility<MakeChildAbility>();

        if (makeChildAbility != null)
        {
            childs = new List<ChildAbility>();
        }
    }

    public void ReStartPresent()
    {
        // This only runs when a present is already referenced. A new present is created under the
        // mouth and becomes a deactivator.
        if (presentInMouth)
        {
            presentInMouth = Instantiate(presentPrefab, mouth.position, Quaternion.identity, mouth) as GameObject;
            AddDeactivator(presentInMouth);
            // This prunes entries that Unity reports as destroyed.
            for (int i = 0; i < deactivators.Count; i++)
            {
                if (deactivators[i] == null)
                    RemoveDeactivator(deactivators[i]);
            }
        }
    }

    public override void Act()
    {
        base.Act();

        // Pickup needs an empty mouth and a present item in range. The carried present deactivates
        // this ability until a present point lifts it.
        if (presentInMouth == null && isPresent)
        {
            presentInMouth = Instantiate(presentPrefab, mouth.position, Quaternion.identity) as GameObject;
            presentInMouth.transform.parent = mouth;
            presentInMouth.transform.localRotation = Quaternion.identity;
            isPresentInMouth = true;
            AddDeactivator(presentInMouth);
            // Resetting the zone flag here means pickup and delivery never happen in the same
            // call.
            isPresentZone = false;
            Mission.Progress(TaskType.getPresent, 1);
            AimControl.Instance.OnCompliteMissions(AimControl.Instance.homes.Length + 1);
        }

        // Delivery requires that a present point has already removed the present's deactivation.
        // The present is destroyed and all activators are cleared.
        if (presentInMouth != null && isPresentZone)
        {
            RemoveDeactivator(presentInMouth);
            Destroy(presentInMouth);
            presentInMouth = null;
            isPresentInMouth = false;
            ClearActivators();
            Mission.Progress(TaskType.givePresent, 1);
        }


        // With an empty mouth the candidate food is grabbed; otherwise the carried food is
        // released.
        if (foodInMouth == null)
        {
            if (food != null)
            {

                foodInMouth = food;
                // The grab ability itself disables attacking while food is held. Update and
                // UncheckItem remove it once the mouth is empty.
                attackAbility.AddDeactivator(this);

                if (attackAbility.enemyHealthBar != null)
                {
                    attackAbility.enemyHealthBar.gameObject.SetActive(false);
                }

                foodInMouth.transform.parent = mouth;
                foodInMouth.transform.localPosition = Vector3.zero;
                foodInMouth.transform.localRotation = Quaternion.identity;

                foodInMouth.SetTrigger(true);

                if (playerAbility)
                {
                    buttonImage.sprite = releaseSprite;
                }
            }
        }
        else
        {
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;

                if (makeChildAbility != null && childs.Count > 0)
                {
                    // When children are tracked, the food is moved to (0, -9999, 0) instead of
                    // being dropped, and the children are fed.
                    foodInMouth.transform.position = Vector3.down * 9999f;
                    makeChildAbility.Fed();
                }
            }

            foodInMouth.SetTrigger(false);
            foodInMouth.transform.parent = null;
            attackAbility.RemoveDeactivator(foodInMouth);

            foodInMouth = null;
            // GrabAbility.CheckItem ends in Ability.CheckItem, which returns true, so this loop
            // stops after the first collided object that is not destroyed.
            foreach (var go in triggerCollider.collidedObjects)
            {
                if (go != null && CheckItem(go))
                    break;
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        // A destroyed object left in the list would still count and keep the ability inactive.
        for (int i = 0; i < deactivators.Count; i++)
        {
            if(deactivators[i]==null)
                RemoveDeactivator(deactivators[i]);
        }

        // The player's button sprite follows the mouth state every frame: release when food is
        // held, feed when children are being tracked.
        if (foodInMouth == null)
            attackAbility.RemoveDeactivator(this);
        else if (playerAbility && makeChildAbility != null && childs.Count > 0)
            buttonImage.sprite = feedSprite;
        else if (playerAbility)
            buttonImage.sprite = releaseSprite;
    }

    public override bool CheckItem(GameObject item)
    {
        // Food items become activators, and the latest one becomes the candidate.
        if (item.CompareTag("food"))
        {
            AddActivator(item);
            food = Food.Check(item);
        }

        var child = ChildOf(item);
        // Only active children not already tracked are added, so each child appears once.
        if (childs != null && child != null && child.gameObject.activeSelf && !childs.Contains(child))
        {
            childs.Add(child);
        }

        if(item.CompareTag("Presents"))
        {
            isPresent = true;
            AddActivator(item);
        }

        // A present point counts only while a present is carried. It lifts the present's
        // deactivation and enables delivery in Act.
        if (presentInMouth != null)
        {
            if (item.CompareTag("PresentPoint"))
            {
                RemoveDeactivator(presentInMouth);
                AddActivator(item);
                isPresentZone = true;
            }
        }
        return base.CheckItem(item);
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("food"))
        {
            RemoveActivator(item);

            if (food != null && food.gameObject == item)
            {
                food = null;
            }
        }

        if (childs != null)
        {
            // For an item without a ChildAbility, ChildOf yields null and Remove simply returns
            // false.
            childs.Remove(ChildOf(item));
        }

        if (item.CompareTag("Presents"))
        {
            isPresent = false;
            RemoveActivator(item);
        }

        // Leaving the point while still carrying the present restores its deactivation.
        if (presentInMouth != null)
        {
            if (item.CompareTag("PresentPoint"))
            {
                RemoveActivator(item);
                AddDeactivator(presentInMouth);
                isPresentZone = false;
            }
        }
        base.UncheckItem(item);


        if (foodInMouth == null)
            attackAbility.RemoveDeactivator(this);
    }

    private static ChildAbility ChildOf(GameObject item)
    {
        // Items without an Animal yield null instead of throwing.
        var itemAnimal = item.GetComponent<Animal>();
        return itemAnimal != null ? itemAnimal.GetAbility<ChildAbility>() : null;
    }
}
