using UnityEngine;

public class MissionAI : MonoBehaviour {

    public GameObject[] steps;
    int currentStep;

    public static MissionAI instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Each call shows the next step object; the call after the last completes the level.
    /// </summary>
    public void MissionDone()
    {
        if (currentStep < steps.Length)
        {
            steps[currentStep].SetActive(true);
            currentStep++;
        }
        else
        {
            GameManager.instance.LevelComplete();
        }
    }
}
