/*
 * Builds a pillar structure one child at a time. Start records each child's Y scale, then flattens
 * and hides every child. StartAnimation shows the next child and grows it back over 0.25 s, and
 * the completion of that tween calls StartAnimation again. After the last child, the method
 * advances both mission controllers and clears the Vortex placed flag.
 */
using DG.Tweening;
using UnityEngine;

public class PillarStructureAnim : MonoBehaviour
{
    private float[] yScale;
    int childsCount;
    int currentChild;

    private void Start()
    {
        childsCount = transform.childCount;
        yScale = new float[childsCount];
        currentChild = 0;
        for (int i = 0; i < childsCount; i++)
        {
            yScale[i] = transform.GetChild(i).localScale.y;
            transform.GetChild(i).DOScaleY(0, 0);
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void StartAnimation()
    {
        if (currentChild < childsCount)
        {
            transform.GetChild(currentChild).gameObject.SetActive(true);
            transform.GetChild(currentChild).DOScaleY(yScale[currentChild], 0.25f).OnComplete(() =>
            {
                StartAnimation();
            });
            currentChild++;
        }
        else
        {
            // currentChild is never reset, so any later call comes straight here and reports to
            // both controllers again.
            Level3.MissionAI.Instance.MissionDone();
            MissionAI.instance.MissionDone();
            TouchScript.Examples.Portal.Vortex.instance.placed = false;
        }
    }
}
