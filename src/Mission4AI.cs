/*
 * Sequences a pillar-casting animation. Mission4Done waits 6 s and then advances MissionAI. Each
 * CementFillingAnim call advances currentCall and passes it to the molds' Animator as moldState.
 * Calls 1 to 3 start FillUp for one pillar, and the fourth schedules LC 5 s later to complete the
 * level. Because FillUp calls CementFillingAnim when its pillar finishes, one outside call drives
 * all three pillars in turn.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Mission4AI : MonoBehaviour {

    public Transform moldsParent;
    public Transform cementFilledPiller1, cementFilledPiller2,cementFilledPiller3;
    float mold_A_away, mold_B_away, mold_A_normal, mold_B_normal, moldCurrentYPos, moldUpYPos;


    /// <summary>
    /// Mirrors the moldState integer sent to the Animator and selects which pillar fills. It is 0
    /// after Start.
    /// </summary>
    int currentCall;

    void Start () {
        mold_A_away = 148;
        mold_B_away = 161;
        mold_A_normal = 152.17f;
        mold_B_normal = 158.12f;
        currentCall = 0;
    }

    public void Mission4Done()
    {
        // A same-value scale tween that serves only as a 6-second delay.
        transform.DOScale(transform.localScale, 6).OnComplete(() =>
        {
            MissionAI.instance.MissionDone();
        });
    }

    public void CementFillingAnim()
    {
        currentCall++;
        moldsParent.GetComponent<Animator>().SetInteger("moldState", currentCall);
        switch (currentCall)
        {
            case 1:
                StartCoroutine(FillUp(cementFilledPiller1));
                break;
            case 2:
                StartCoroutine(FillUp(cementFilledPiller2));
                break;
            case 3:
                StartCoroutine(FillUp(cementFilledPiller3));
                break;
            case 4:
                Invoke("LC", 5);
                break;
        }
    }
    IEnumerator FillUp(Transform cementFilledPillr)
    {
        yield return new WaitForSeconds(2.8f);
        cementFilledPillr.gameObject.SetActive(true);
        // The pillar grows to a Y scale of 5 over 4 s, and completing it re-enters
        // CementFillingAnim. The third pillar's completion therefore produces call 4.
        cementFilledPillr.DOScaleY(5, 4).SetEase(Ease.Linear).OnComplete(() =>
        {
            CementFillingAnim();
        });
    }
    void LC()
    {
        GameManager.instance.LevelComplete();
    }
}
