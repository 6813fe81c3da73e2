using UnityEngine;
using DG.Tweening;

public class Mission6AI : MonoBehaviour {

    int total,current;
    
    public static Mission6AI instance;

    private void Awake()
    {
        instance = this;
    }

    void Start () {
        // Minus one, as PlacingPalet untags each part once placed: with 4 RoadParts it reports 0 to
        // 2, and the fourth part completes the level.
        total = GameObject.FindGameObjectsWithTag("RoadPart").Length - 1;
        current = 0;
    }

    /// <summary>
    /// Progress is reported before the increment, and the call after the last report completes
    /// the level.
    /// </summary>
    public void Mission6Done()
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
