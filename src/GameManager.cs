using UnityEngine;

namespace LANRIDOR
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        public int money;

        public string info;

        private void Awake()
        {
            Instance = this;
        }

        public void AddMoney(int amount)
        {
            money += amount;
        }

        public void ShowInfo(string message)
        {
            info = message;
        }
    }
}
