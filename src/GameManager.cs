using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public Text percentageText;
    public GameObject levelCompletePanel;
    public Image fadeImage;

    public static GameManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void Percentage(int current, int total)
    {
        percentageText.text = current * 100 / total + "%";
    }

    public void LevelComplete()
    {
        levelCompletePanel.SetActive(true);
    }

    /// <summary>
    /// Fades the screen to opaque over the first half of time and back to clear over the second.
    /// </summary>
    public void FadeInOut(float time)
    {
        fadeImage.DOFade(1, time / 2).OnComplete(() =>
        {
            fadeImage.DOFade(0, time / 2);
        });
    }
}
