/*
 * Drives a mobile crane from four ControlFreak2 axes in every FixedUpdate. The axes control boom
 * pitch, inner-arm extension, turret yaw and rope length, and each movement stops at its
 * configured limits. After moving the parts, FixedUpdate places the hook at hookPos and sets the
 * rope's pitch opposite to the boom's. Each axis is cast to int, which drops any fraction, so a
 * part moves only while its axis reads a full 1 or -1.
 */
using UnityEngine;
using ControlFreak2;
 public class MobileCrane : MonoBehaviour
{
    [Header("Rotating Part")]
    public Transform rotatPart;
    public float maxRotatePart;
    public float minRotatePart;

    [Header("Parts of Crane")]
    public Transform bigPart;
    public Transform innerPart;
    public Transform rope;
    public Transform hookPos;
    public Transform hook;

    [Header("Limitations of crane")]
    public float bigPartMax;
    public float bigPartMin;

    public float maxOutInnerPart;
    public float minInnerPart;

    public float ropeExtensionMaxValue;
    public float ropeExtensionMinValue;

    /// <summary>
    /// The boom steps by 1 degree about X on each physics step while its axis is held.
    /// </summary>
    Vector3 bigPartRot = new Vector3(1,0,0);
    public float angle;
    float yAxis;
    public int StateRotatPart;
    Vector3 innerPartExtension;
    int ropeState;
    Vector3 ropeRot;
    void Start()
    {
        innerPartExtension = new Vector3(0, 0, 0);
        // Tracks the rope's Y scale, starting from its authored value. RopeControl changes it in
        // steps of 0.1 and writes it back to the rope.
        yAxis = rope.localScale.y;
     }
    void BigPartUpDown(int n)
    {
        switch (n)
        {
            case 1:
                angle = bigPart.localEulerAngles.x;
                // localEulerAngles returns 0 to 360, so angles above 180 are shifted into the
                // negative range, for example 350 becomes -10. The limit is checked before the
                // step, so the boom can pass it by up to 1 degree: with a maximum of 30, an angle
                // of 29.5 moves to 30.5.
                angle = angle > 180 ? angle - 360 : angle;
                if(angle < bigPartMax)
                {
                    bigPart.localEulerAngles += bigPartRot;
                }
                
                break;
            case -1:
                angle = bigPart.localEulerAngles.x;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > bigPartMin)
                {
                    bigPart.localEulerAngles -= bigPartRot;
                }
                break;
        }
    }

    void InnerPartMove(int n)
    {
        switch (n)
        {
            case 1:
                if (innerPart.transform.localPosition.z >= maxOutInnerPart)
                {
                    return;
                }
                // Translate moves along innerPart's own forward axis at 2 units per second, but
                // the limit is checked against localPosition.z.
                innerPart.transform.Translate(Vector3.forward * Time.deltaTime * 2);
                break;
            case -1:
                if (innerPart.transform.localPosition.z <= minInnerPart)
                {
                    return;
                }
                innerPart.transform.Translate(Vector3.back * Time.deltaTime * 2);
                break;
        }
    }

    void RopeControl(int n)
    {
        if(n == 1)
        {
            // An axis value of 1 shortens the rope by 0.1 in scale per step, and -1 lengthens it.
            // Mathf.Abs keeps the written scale from going negative.
            if (yAxis <= ropeExtensionMinValue)
            {
                return;
            }
            yAxis -= 0.1f;
            rope.transform.localScale = new Vector3(1, Mathf.Abs(yAxis), 1);
        }
        if (n == -1)
        {
            if (yAxis >= ropeExtensionMaxValue)
            {
                return;
            }
            yAxis += 0.1f;
            rope.transform.localScale = new Vector3(1, Mathf.Abs(yAxis), 1);
        }
    }
    void FixedUpdate()
    {
        // The (int) cast drops the fraction, so an axis reading of 0.9 becomes 0 and does nothing.
        BigPartUpDown((int)CF2Input.GetAxis("BigPart"));
        InnerPartMove((int)CF2Input.GetAxis("InnerPart"));
        StateRotatPart = (int)CF2Input.GetAxis("StateRotatPart");
        ropeState = (int)CF2Input.GetAxis("Rope");
        switch (StateRotatPart)
        {
            case 1:
                angle = rotatPart.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxRotatePart)
                {
                    // The turret turns 0.4 degrees per physics step, using the same shift into the
                    // negative range as the boom.
                    rotatPart.localEulerAngles += new Vector3(0,0.4f,0);
                }
                break;
            case -1:
                angle = rotatPart.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minRotatePart)
                {
                    rotatPart.localEulerAngles -= new Vector3(0,0.4f,0);
                }
                break;
        }
        RopeControl(ropeState);
        // The hook is placed after every part has moved, so it follows this step's final pose.
        hook.transform.position = hookPos.transform.position;
        // The rope's X angle is set to the negative of the boom's raw X angle, so a boom angle of
        // 20 gives the rope -20.
        rope.transform.localEulerAngles = new Vector3(-bigPart.localEulerAngles.x, 0, 0);
    }
}
