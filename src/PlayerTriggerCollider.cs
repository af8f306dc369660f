using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's reach. Objects inside are offered to every item checker as they enter and leave.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
    public List<Ability> itemCheckers = new List<Ability>();

    public List<GameObject> collidedObjects = new List<GameObject>();

    private void OnTriggerEnter(Collider other)
    {
        collidedObjects.Add(other.gameObject);

        foreach (var checker in itemCheckers)
        {
            checker.CheckItem(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Removed first, so a checker that scans what is still inside does not find it.
        collidedObjects.Remove(other.gameObject);

        foreach (var checker in itemCheckers)
        {
            checker.UncheckItem(other.gameObject);
        }
    }
}
