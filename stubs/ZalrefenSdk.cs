// Stand-in for the ad SDK: each call is logged with Debug.Log, and no ad is shown.
using UnityEngine;
using UnityEngine.Analytics;

public class ZalrefenSdk
{
    public static readonly ZalrefenSdk Instance = new ZalrefenSdk();

    public void ShowSequence(int sequence) => Debug.Log("ad SDK: ShowSequence " + sequence);
    public void LogScreen(string screen) => Debug.Log("ad SDK: LogScreen " + screen);
    public void ShowNative() => Debug.Log("ad SDK: ShowNative");
    public void HideNative() => Debug.Log("ad SDK: HideNative");
    public void SetGenderAge(Gender gender, int age) => Debug.Log("ad SDK: SetGenderAge " + gender + " " + age);
}
