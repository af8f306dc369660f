/*
 * An ability that is active only while it has at least one activator and no deactivators.
 * Activators are usually items reported by a trigger, or another ability. Each add, remove or
 * clear calls UpdateState, which recomputes active and optionally toggles the ability's own
 * GameObject. It then calls OnEnable or OnDisable directly, so the player's button and cooldown
 * widget follow the state. Update prunes destroyed activators each frame, and Act plays the action
 * sound when one is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActiveAbility : Ability
{
    [SerializeField]
    protected List<Object> activators;

    public Button button;

    public Sprite buttonSprite;

    public float coolDown;

    public bool active;

    public AudioClip actionSound;

    private btnCd buttonCoolDown;

    public bool disableAbilityItself = true;

    public bool disableButtonOnDeactivate = true;

    protected override void Awake()
    {
        base.Awake();

        // The list is reset in Awake like deactivators, so both start empty.
        activators = new List<Object>();
    }

    protected override void Start()
    {
        base.Start();

        if (playerAbility && !inMenu)
        {
            // The lookup includes inactive children. It runs only for the player outside the menu,
            // so for other animals buttonCoolDown stays null.
            buttonCoolDown = button.GetComponentInChildren<btnCd>(true);
        }

        // With no activators yet, the first evaluation makes the ability inactive.
        UpdateState();
    }

    protected virtual void Update()
    {
        for (var i = 0; i < activators.Count;i++)
        {
            // Unity reports destroyed objects as null. After RemoveAt the index steps back, so the
            // element that shifted into this slot is still checked.
            if (activators[i] == null)
            {
                activators.RemoveAt(i);
                UpdateState();
                i--;
            }
        }
    }

    public override void Act()
    {
        base.Act();

        if(animal.audioSource!=null && actionSound!=null)
        {
            animal.audioSource.PlayOneShot(actionSound);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Only the player's ability outside the menu touches the button, so button must be
        // assigned in that case.
        if (animal == Player.Instance && !inMenu)
        {
            button.interactable = true;

            if (disableButtonOnDeactivate)
            {
                button.gameObject.SetActive(true);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Unlike OnEnable, this path also runs in the menu, and it guards against a missing
        // button.
        if (animal == Player.Instance)
        {
            if (button != null)
            {
                button.interactable = false;

                if (disableButtonOnDeactivate)
                {
                    button.gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.Log("Button missing!");
            }
        }
    }

    protected override void UpdateState()
    {
        // For example, one deactivator with two activators gives false, and zero deactivators with
        // one activator gives true.
        active = deactivators.Count == 0 && activators.Count > 0;
        

        // When disableAbilityItself is false, the GameObject stays active, so Update keeps pruning
        // activators while the ability is inactive.
        if (disableAbilityItself)
        {
            gameObject.SetActive(active);
        }

        // These hooks are called directly, so the button is synced even when the GameObject's
        // active state does not change.
        if (active)
        {
            OnEnable();
        }
        else
        {
            OnDisable();
        }
        if (buttonCoolDown!=null)buttonCoolDown.gameObject.SetActive(active);
    }

    public void AddActivator(Object activator)
    {
        if (!activators.Contains(activator))
        {
            activators.Add(activator);
            UpdateState();
        }
    }

    public bool RemoveActivator(Object activator)
    {
        var result = false;

        // The loop repeats until no copy remains. The result is true if at least one copy was
        // removed.
        while (activators.Remove(activator))
        {
            result = true;
        }
        UpdateState();
        return result;
    }

    public virtual void ClearActivators()
    {
        // The list is emptied and then evaluated once, which leaves the ability inactive.
        while (activators.Count > 0)
        {
            activators.RemoveAt(0);
        }
        UpdateState();

    }
}
