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
        // Counted once in Start. PlacingPalet untags parts as they are placed.
        total = GameObject.FindGameObjectsWithTag("RoadPart").Length;
        current = 0;
    }

    /// <summary>
    /// Progress is reported before the increment. With total 4 it reports 0, 1, 2, 3, and the fifth
    /// call completes the level.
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
