using UnityEngine;

/// <summary>
/// An animal: its abilities sit on its child objects.
/// </summary>
public class Animal : MonoBehaviour
{
    public Animator animator;

    public AudioSource audioSource;

    protected virtual void Awake()
    {
        // Runs before the abilities' Awake and Start, switched-off ones included.
        foreach (var ability in GetComponentsInChildren<Ability>(true))
        {
            ability.animal = this;
        }
    }

    public T GetAbility<T>() where T : Ability
    {
        return GetComponentInChildren<T>(true);
    }
}
