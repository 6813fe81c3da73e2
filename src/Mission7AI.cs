/*
 * Counts ARoad segments reported through Mission7Done. The total is one less than the ARoad
 * objects found at Start, and progress is shown before the increment. The call made once current
 * equals total completes the level.
 */
using UnityEngine;
using DG.Tweening;

public class Mission7AI : MonoBehaviour {

    int total, current;

    public static Mission7AI instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        total = GameObject.FindGameObjectsWithTag("ARoad").Length-1;
        current = 0;
    }

    public void Mission7Done()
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
