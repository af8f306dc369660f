using UnityEngine;

public class AimControl : MonoBehaviour
{
    public static AimControl Instance;

    public Transform[] homes;

    public int completedMissions;

    private void Awake()
    {
        Instance = this;
    }

    public void OnCompliteMissions(int count)
    {
        completedMissions = count;
    }
}
