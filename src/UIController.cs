using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The progress bar: it fills with the sprite of the button that started it.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public Image progressBar;

    private void Awake()
    {
        Instance = this;
    }

    public void ResetProgressBar(Sprite sprite, float progress)
    {
        ShowProgress(sprite, progress, 1f, false);
    }

    public void ShowProgress(Sprite sprite, float progress, float maxProgress, bool hide)
    {
        progressBar.sprite = sprite;
        progressBar.fillAmount = progress / maxProgress;
        progressBar.gameObject.SetActive(!hide);
    }
}
