using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
    public static GamePrefabs Instance;

    public GameObject[] allys;

    private void Awake()
    {
        Instance = this;
    }
}
