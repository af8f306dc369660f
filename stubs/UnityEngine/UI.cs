// Stand-in for the Unity engine's UI: the button and image state the game's scripts set.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        public float fillAmount = 1;
    }
}
