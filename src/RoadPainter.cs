/*
 * Each ARoad segment that enters this trigger is untagged and reported to Mission9AI, then
 * flattened over 0.25 s and destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class RoadPainter : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ARoad")
        {
            other.tag = "Untagged";
            Mission9AI.instance.Mission9Done();
            other.transform.DOScaleY(0,0.25f).SetEase(Ease.Linear).OnComplete(()=> {
                Destroy(other.gameObject);
            });
        }
    }
}
