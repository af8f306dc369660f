using UnityEngine;

public class Food : MonoBehaviour
{
    public float size = 10000;

    public bool isSpecial;

    public float progress;

    public static Food Check(GameObject item)
    {
        return item.GetComponent<Food>();
    }

    /// <summary>
    /// Returns the progress the bite added. Food that is eaten up tells the eater and is destroyed.
    /// </summary>
    public float Eat(EatAbility eater, float bite)
    {
        var lastProgress = progress;
        progress = System.Math.Min(1f, progress + bite / size);

        if (progress >= 1f)
        {
            eater.Ate(size);
            Destroy(gameObject);
        }

        return progress - lastProgress;
    }

    public void SetTrigger(bool isTrigger)
    {
        GetComponent<Collider>().isTrigger = isTrigger;
    }
}
