using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
    public float FillAmount
    {
        set
        {
            GetComponent<Image>().fillAmount = value;
        }
    }
}
