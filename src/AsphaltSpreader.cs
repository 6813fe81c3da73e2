/*
 * Handles each ARoad segment that enters this trigger: it untags the segment so it counts once,
 * shrinks its first child to zero height, gives it the asphalt material and reports it to
 * Mission8AI.
 */
using DG.Tweening;
using UnityEngine;

public class AsphaltSpreader : MonoBehaviour {

    public Material asphaltMaterial;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ARoad")
        {
            other.tag = "Untagged";
            other.transform.GetChild(0).DOScaleY(0, 0.5f).SetEase(Ease.Linear);
            other.gameObject.ChangeMaterial(asphaltMaterial);
            Mission8AI.instance.Mission8Done();
        }
    }
}
