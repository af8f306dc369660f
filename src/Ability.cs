/*
 * Base component for one ability of an animal. It records the owning animal, whether that animal
 * is the player, whether the menu scene is loaded, and a list of deactivator objects. In this base
 * class the ability's GameObject stays active only while that list is empty. Subclasses override
 * the virtual hooks: Act, CheckItem, UncheckItem and UpdateLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ability : MonoBehaviour
{
    [HideInInspector]
    public Animal animal;

    [HideInInspector]
    public bool playerAbility;

    [HideInInspector]
    public bool inMenu;

    public List<Object> deactivators;

    public int level = 0;

    protected virtual void Awake()
    {
        // Build index 0 sets inMenu. It is set here and again in OnEnable, so subclasses can rely
        // on it before their Start runs.
        if (Application.loadedLevel == 0)
        {
            inMenu = true;
        }

        // The list is recreated in Awake, so any deactivators set in the inspector are discarded.
        deactivators = new List<Object>();
    }

    protected virtual void Start()
    {
        // This is a reference comparison with the player singleton, so animal must already be
        // assigned when Start runs.
        if (animal == Player.Instance)
        {
            playerAbility = true;
        }
    }

    protected virtual void OnEnable()
    {
        if (Application.loadedLevel == 0)
        {
            inMenu = true;
        }

        if (inMenu)
        {
            return;
        }
    }

    protected virtual void OnDisable()
    {
        if (inMenu)
        {
            return;
        }
    }

    protected virtual void UpdateState()
    {
        // Any single deactivator turns off the whole GameObject. ActiveAbility overrides this to
        // also require an activator.
        gameObject.SetActive(deactivators.Count == 0);
    }

    public void AddDeactivator(Object deactivator)
    {
        // Duplicate adds are ignored, so an object counts once however often it is added.
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
            UpdateState();
        }
    }

    public bool RemoveDeactivator(Object deactivator)
    {
        // Remove drops only the first match, and the state is re-evaluated even when nothing was
        // removed.
        var result = deactivators.Remove(deactivator);
        UpdateState();
        return result;
    }

    public virtual void Act()
    {
    }

    public T GetAbility<T>() where T : Ability
    {
        // Sibling abilities are looked up through the owning animal, so animal must be set.
        return animal.GetAbility<T>();
    }

    public virtual bool CheckItem(GameObject item)
    {
        // The default accepts every item. GrabAbility returns this result at the end of its own
        // check.
        return true;
    }

    public virtual void UncheckItem(GameObject item)
    {

    }

    public virtual void UpdateLevel()
    {

    }

    protected virtual void OnDestroy()
    {

    }
}
