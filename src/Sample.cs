using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.UI;


//This script is a sample script you can use to have a better idea how our sdk works
public class Sample : MonoBehaviour {

	public Text text;
	public Text txtRewarded;
	int count = 0;
	public GameObject pnDone;
	int money;
	public GameObject canvasInAppStore;

	public void ButtonClick(){ 
		ZalrefenSdk.Instance.ShowSequence (1);     
		// Post-increment: the label shows the count from before this click, while the log below
		// gets the new value, so the first click shows "Button Clicked 0" and logs "Level : 1".
		text.text = " Button Clicked " + count++; 
		pnDone.SetActive (true);
		ZalrefenSdk.Instance.LogScreen("Level : "+count.ToString());
	
	}
	public void resetDone(){
		pnDone.SetActive (false);
	}
	public void btnReward(){
		Debug.Log ("rewarded video");
		ZalrefenSdk.Instance.ShowSequence (2);
	}
	public void btnShowNative(){
		ZalrefenSdk.Instance.ShowNative();
		repeating ();
	}
	public void btnShowNativeAdvanced(){
	}
    public void btnHideNative()
    {
        ZalrefenSdk.Instance.HideNative();
    }

    public void btnOpenStore(){
		Debug.Log ("Level Up");
	}
	public void btnReloadScene(){
		Application.LoadLevel(Application.loadedLevel);
	}
	// Use this for initialization
	public void Start () {
		ZalrefenSdk.Instance.LogScreen ("Main Menu");
        ZalrefenSdk.Instance.SetGenderAge (Gender.Male, 28);
	}


    void repeating(){
    }

	
	// Update is called once per frame
	public void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log ("Reloading Level");
			// Reloading the scene creates a new Sample, so count starts again at zero.
			Application.LoadLevel(Application.loadedLevel);
		}
		txtRewarded.text=money.ToString() ;
	}

}
