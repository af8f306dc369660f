using UnityEngine;

/// <summary>
/// The cool-down mark under an ability button.
/// </summary>
public class btnCd : MonoBehaviour
{
}
