/*
 * Lets an animal eat food picked up by its trigger collider. CheckItem turns items tagged as food
 * into activators and stores the current Food. Act only starts eating; Update then calls Food.Eat
 * each frame with an amount scaled by eatSpeed and frame time, updates the progress bar, and
 * raises health, satiety and heat. Ate clears the current food and, for the player, pays the
 * special-food reward and adds satiety. UncheckItem drops a leaving item and rescans the trigger
 * for another food.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class EatAbility : ActiveAbility
{
    public PlayerTriggerCollider trigger;

    public Food food;

    public bool isEating;

    public float eatSpeed = 10;

    public int specialFoodReward = 200;

    private Health health;

    private Satiety satiety;

    private Heat heat;
    
    protected override void Start()
    {
        base.Start();

        health = GetAbility<Health>();
        satiety = GetAbility<Satiety>();
        heat = GetAbility<Heat>();

        // Registering here makes the trigger pass entering and leaving items to CheckItem and
        // UncheckItem.
        trigger.itemCheckers.Add(this);
    }

	public override void Act ()
	{
        // Act only sets the flag; the eating itself happens in Update while a food remains.
        if (food != null)
        {
            isEating = true;

            UIController.Instance.ResetProgressBar(buttonSprite, food.progress);
        }
    }

    protected override void Update()
    {
        base.Update();
        
        if (food != null && isEating)
        {
            animal.animator.SetTrigger("eating");
            // With eatSpeed 10 and a frame time of 0.02, the amount is 10000 * 10 * 0.02 = 2000.
            // The returned gap scales the health gain below.
            var progressGap = food.Eat(this, 10000 * eatSpeed * Time.deltaTime);

            // This is checked again after Eat, because Ate sets food to null.
            if (food != null)
            {
                UIController.Instance.ShowProgress(buttonSprite, food.progress, 1f, false);

                if (health != null)
                {
                    // The integer Random.Range excludes its upper bound, so the factor is 10 to 14
                    // times progressGap.
                    health.Value += Random.Range(10, 15) * progressGap;
                }


                if (satiety != null)
                {
                    // Satiety gains 20 every frame while eating. Once satiety is at its max, heat
                    // also gains 20, and once heat is full, health gains 20.
                    satiety.Value += 20;

                    if (satiety.Value >= satiety.maxValue)
                    {
                        heat.Value += 20;

                        if (heat.Value >= heat.maxValue)
                        {
                            health.Value += 20;
                        }
                    }
                }
            }
        }
    }

    public void Ate(float size)
    {
        if (playerAbility)
        {
            // Money is paid only for the player's ability, and only for food flagged as special.
            if (food.isSpecial)
            {
                GameManager.Instance.AddMoney(specialFoodReward);

            }
            if (satiety != null)
            {
                satiety.Value += 20;

                if (satiety.Value >= satiety.maxValue)
                {
                    heat.Value += 20;

                    if (heat.Value >= heat.maxValue)
                    {
                        health.Value += 20;
                    }
                }
            }
        }

        // This reset applies to every animal, so a new Act and a new food are needed to eat again.
        isEating = false;
        food = null;
    }

    public override bool CheckItem(GameObject item)
    {
        var result = false;

        if (food == null)
        {
            isEating = false;
        }

        // Both food tags make the item an activator and replace any earlier current food. Other
        // tags return false.
        if (item.CompareTag("food"))
        {
            AddActivator(item);

            food = Food.Check(item);

            result = true;
        }
        else if (item.CompareTag("specialFood"))
        {
            AddActivator(item);

            food = Food.Check(item);

            result = true;
        }

        // If Food.Check yields null, eating stops.
        if (food == null)
        {
            isEating = false;
        }

        return result;
    }

    public override void UncheckItem(GameObject item)
    {
        // This only reacts to items that were activators. It then rescans the trigger's remaining
        // objects and stops at the first one accepted.
        if (RemoveActivator(item))
        {
            if (food != null && food.gameObject == item)
            {
                isEating = false;
                food = null;
            }

            foreach (var go in trigger.collidedObjects)
            {
                if (go != null && CheckItem(go))
                    break;
            }
        }
    }
}
