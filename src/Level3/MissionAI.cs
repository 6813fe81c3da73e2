/*
 * Runs a four-stage mission sequence in which each MissionDone call advances a counter and turns
 * on the next stage. The first three calls show the horizontal mesh, then the vertical mesh, then
 * the driving camera, fill structure and car controls behind a fade. The fourth call freezes the
 * cement mixer and tweens it to its park pose, then waits 3 s and grows the children of filledQuad
 * one after another. Start hides those children and stores their scales so the fill can restore
 * them. Completing the last child ends the level.
 */
using UnityEngine;
using DG.Tweening;
namespace Level3 {
    public class MissionAI : MonoBehaviour
    {
        private int currentCount;
        public GameObject centralMeshPlacer;
        public GameObject horizontalMesh, verticalMesh,structureForFilling,rccCam,cementMixer,touchScene,cementParticle;
        public GameObject carControls;
        public Transform mixerParkPos;
        public Transform filledQuad;
        GameObject[] gb;
        /// <summary>
        /// Holds each filledQuad child's authored scale, captured before Start zeroes it, so
        /// CementFillingAnim can tween the child back to its original size.
        /// </summary>
        Vector3[] fullScale;
        /// <summary>
        /// Index of the next filledQuad child to grow. It runs from 0 to childsCount, and
        /// CementFillingAnim stops when it reaches childsCount.
        /// </summary>
        int currentChild;
        int childsCount;
        public static MissionAI Instance;
        private void Awake()
        {
            Instance = this;
        }
        private void Start()
        {
            childsCount = filledQuad.childCount;
            fullScale = new Vector3[childsCount];
            gb = new GameObject[childsCount];
            currentChild = 0;
            for (int i = 0; i < childsCount; i++)
            {
                fullScale[i] = filledQuad.GetChild(i).localScale;
                // A zero-duration tween applies scale zero at once, so each child is already
                // collapsed when it is later shown.
                filledQuad.GetChild(i).DOScale(0, 0);
                filledQuad.GetChild(i).gameObject.SetActive(false);
            }
        }
        public void MissionDone()
        {
            // The counter starts at 0, so the first call matches case 1. Calls after the fourth
            // match no case and do nothing.
            currentCount++;
            switch (currentCount)
            {
                case 1:
                    horizontalMesh.SetActive(true);
                    break;
                case 2:
                    verticalMesh.SetActive(true);
                    break;
                case 3:
                    rccCam.SetActive(true);
                    touchScene.SetActive(false);
                    structureForFilling.SetActive(true);
                    GameManager.instance.FadeInOut(2f);
                    carControls.SetActive(true);
                    break;
                case 4:
                    // Freezing the body and removing player control keeps physics and driving
                    // input from fighting the park tweens below.
                    cementMixer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    cementMixer.GetComponent<RCC_CarControllerV3>().canControl = false;
                    cementMixer.transform.DOMove(mixerParkPos.position, 2).SetEase(Ease.Linear);
                    cementMixer.transform.DORotate(mixerParkPos.eulerAngles, 2, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        cementParticle.SetActive(true);
                    });
                    // Tweening the scale to its current value changes nothing and only acts as a
                    // 3-second timer that starts the fill.
                    transform.DOScale(transform.localScale, 3).OnComplete(() =>
                    {
                        CementFillingAnim();
                    });
                    break;
            }
        }

        void CementFillingAnim()
        {
            // Each child grows over 0.3 s, and its OnComplete calls back into this method. With 5
            // children, for example, the fill takes 1.5 s, and the sixth call reaches the else
            // branch.
            if (currentChild < childsCount)
            {
                filledQuad.GetChild(currentChild).gameObject.SetActive(true);
                filledQuad.GetChild(currentChild).DOScale(fullScale[currentChild], 0.3f).OnComplete(() =>
                {
                    CementFillingAnim();
                });
                // The increment happens right after the tween starts, and the callback runs later,
                // so the next call sees the next index.
                currentChild++;
            }
            else
            {
                cementParticle.SetActive(false);
                GameManager.instance.LevelComplete();
            }
        }
    }
}
