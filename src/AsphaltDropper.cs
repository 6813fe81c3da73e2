/*
 * Handles road segments tagged ARoad that enter this trigger: it untags each so it counts once,
 * reports it to Mission7AI and flattens the segment's first child to a Y scale of 0.1 over 0.25 s.
 */
using UnityEngine;
using DG.Tweening;

public class AsphaltDropper : MonoBehaviour {

    public GameObject placingPrefab;
    Vector3 newPos = new Vector3(0.039f, 0, 0.062f);

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ARoad")
        {
            other.tag = "Untagged";
            Mission7AI.instance.Mission7Done();
            Transform child = other.transform.GetChild(0);
            child.DOScaleY(0.1f, 0.25f).SetEase(Ease.Linear);
        }
    }


}
