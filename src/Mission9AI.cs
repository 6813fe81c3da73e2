/*
 * Counts ARoad segments reported through Mission9Done and drives a crane that moves light poles
 * from a truck onto the road. Start hides each quad's first child and gives the quad the asphalt
 * material. PlaceAnimation freezes the crane, lifts one pole at once and another after 3 s, and at
 * 6 s unfreezes the crane and advances MissionAI. Each Place method hangs the current truck pole
 * on the hook and pulses a crane Animator bool for 1.5 s. After 1 s it calls MovePole, which
 * tweens the pole onto its matching road pole and advances currentPole.
 */
using UnityEngine;
using DG.Tweening;

public class Mission9AI : MonoBehaviour
{

    public Transform[] quads;
    public Transform[] lighPolesinTruck;
    public Transform[] lightPolesOnRoad;
    public Material asphaltMaterial;

    public GameObject crane;
    public Animator craneAnimator;
    public Transform hookTransform,groundPoleParent;
    /// <summary>
    /// Indexes lighPolesinTruck and lightPolesOnRoad together, and each MovePole call advances it
    /// by one, so every PlaceAnimation uses two poles.
    /// </summary>
    int currentPole;
    int totalPoles;
    int total, current;
    Vector3 zero = Vector3.zero;
    public static Mission9AI instance;

    private void Start()
    {
        total = GameObject.FindGameObjectsWithTag("ARoad").Length - 1;
        totalPoles = lighPolesinTruck.Length-1;
        current = 0;
        currentPole = 0;
        for (int i = quads.Length - 1; i >= 0; i--)
        {
            quads[i].GetChild(0).gameObject.SetActive(false);
            quads[i].gameObject.ChangeMaterial(asphaltMaterial);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void Mission9Done()
    {
        // Unlike the level-ending counters, the final report here advances MissionAI instead of
        // completing the level.
        if (current < total)
        {
            GameManager.instance.Percentage(current, total);
            current++;
        }
        else
        {
            MissionAI.instance.MissionDone();
        }

    }

    public void PlaceAnimation()
    {
        FreezVehicle();
        PlaceLeft();
        // Two same-value scale tweens started together act as timers at 3 s and 6 s.
        transform.DOScale(transform.localScale, 3).OnComplete(() =>
        {
            PlaceRight();
        });
        transform.DOScale(transform.localScale, 6).OnComplete(() =>
        {
            UnFreezeVehicle();
        });
    }

    void PlaceRight()
    {
        lighPolesinTruck[currentPole].SetParent(hookTransform);
        // A zero local position snaps the pole to the hook's origin while the crane animation
        // plays.
        lighPolesinTruck[currentPole].localPosition = zero;
        craneAnimator.SetBool("PlaceRight", true);
        transform.DOScale(transform.localScale, 1.5f).OnComplete(()=> {
            craneAnimator.SetBool("PlaceRight", false);
        });
        transform.DOScale(transform.localScale, 1f).OnComplete(()=> {
            // The lambda reads currentPole when it runs, not when it is scheduled. In the first
            // PlaceAnimation, PlaceLeft uses index 0 and its MovePole at 1 s raises currentPole to
            // 1. PlaceRight then uses index 1 at 3 s, and its move at 4 s raises currentPole to 2.
            MovePole(lighPolesinTruck[currentPole], lightPolesOnRoad[currentPole]);
        });
    }

    void PlaceLeft()
    {
        lighPolesinTruck[currentPole].SetParent(hookTransform);
        lighPolesinTruck[currentPole].localPosition = zero;
        craneAnimator.SetBool("PlaceLeft", true);
        transform.DOScale(transform.localScale, 1.5f).OnComplete(() => {
            craneAnimator.SetBool("PlaceLeft", false);
        });
        transform.DOScale(transform.localScale, 1f).OnComplete(() => {
            MovePole(lighPolesinTruck[currentPole], lightPolesOnRoad[currentPole]);
        });
    }

    void MovePole(Transform poleFromTruck,Transform poleOnRoad)
    {
        // Reparenting before the world-space tweens stops the pole from following the hook as it
        // moves.
        poleFromTruck.SetParent(groundPoleParent);
        poleFromTruck.DOMove(poleOnRoad.position,1).SetEase(Ease.Linear);
        poleFromTruck.DORotate(poleOnRoad.eulerAngles, 1).SetEase(Ease.Linear);
        poleFromTruck.DOScale(poleOnRoad.localScale, 1).SetEase(Ease.Linear);
        currentPole++;
    }

    private void FreezVehicle()
    {
        crane.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        crane.GetComponent<RCC_CarControllerV3>().canControl = false;
    }
    private void UnFreezeVehicle()
    {
        crane.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        crane.GetComponent<RCC_CarControllerV3>().canControl = true;
        // Unfreezing also advances MissionAI, so each PlaceAnimation counts as one mission step
        // after 6 s.
        MissionAI.instance.MissionDone();
    }
}
