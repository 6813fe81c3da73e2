/*
 * When a RoadPart enters this trigger, the part is untagged so it counts once and reported to
 * Mission6AI. A placingPrefab copy is then spawned at the trigger's position and tweened over 0.25
 * s onto the part's position, rotation and scale.
 */
using UnityEngine;
using DG.Tweening;

public class PlacingPalet : MonoBehaviour {

    public GameObject placingPrefab;

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "RoadPart")
        {
            other.tag = "Untagged";
            Mission6AI.instance.Mission6Done();
            Transform parent = other.transform.parent;
            // Parenting the copy to the part's parent keeps it in the same hierarchy as the part
            // it replaces.
            GameObject go = Instantiate(placingPrefab, transform.position, Quaternion.identity, parent);
            go.transform.DOMove(other.transform.position, 0.25f).SetEase(Ease.Linear);
            go.transform.DORotate(other.transform.eulerAngles, 0.25f, RotateMode.Fast).SetEase(Ease.Linear);
            go.transform.DOScale(other.transform.localScale, 0.25f).SetEase(Ease.Linear);
        }
    }
}
