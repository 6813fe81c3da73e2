/*
 * Counts ARoad segments reported by AsphaltSpreader. The total is one less than the ARoad count at
 * Start, progress is shown before the increment, and the call after the last report completes the
 * level.
 */
using UnityEngine;
using DG.Tweening;

public class Mission8AI : MonoBehaviour 
{

    public Transform[] quads;
    int total,current;
    public static Mission8AI instance;


    private void Start()
    {
        total = GameObject.FindGameObjectsWithTag("ARoad").Length - 1;
        current = 0;
        // Zero-duration tweens flatten each quad's first child to a Y scale of 0.1 right away.
        for (int i = quads.Length - 1; i >= 0; i--)
        {
            quads[i].GetChild(0).DOScaleY(0.1f, 0f);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void Mission8Done()
    {
        if (current < total)
        {
            GameManager.instance.Percentage(current, total);
            current++;
        }
        else
        {
            GameManager.instance.LevelComplete();
        }
    }
}
