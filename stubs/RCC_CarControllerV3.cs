// Stand-in for Realistic Car Controller's vehicle: only the flag that gives the player control.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}
