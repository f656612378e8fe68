/*
 * Handles the Escape key and sharing on Android. Escape asks a Java class to show a quit dialog,
 * OnFacebook calls a static method on that same class, and OnShare starts an Android send intent
 * with a text and a subject. When the app regains focus after a share, it adds a coin reward once
 * and announces it through Msgbox.
 */
using UnityEngine;
public class UI : MonoBehaviour {

	bool OnMsgboxQuit;

	bool IsLike;

	bool IsShare;

	void Update () {

		CheckQuit();

	}

	void CheckQuit(){

		if(Input.GetKeyDown(KeyCode.Escape)){

			AndroidJavaClass jc = new AndroidJavaClass("com.hatred.regret.Ryze");

			jc.CallStatic("oQuitDialog");
		}
	}

	/// <summary>
	/// Yes quits the app; No only clears OnMsgboxQuit.
	/// </summary>
	public void CallbackQuit(bool IsYes){

		if(IsYes){
			Application.Quit();
		}else{
			OnMsgboxQuit = false;
		}
	}


	public void OnFacebook(){

		AndroidJavaClass jc = new AndroidJavaClass("com.hatred.regret.Ryze");

		jc.CallStatic("oShareSpread");
		
	}

	bool checkPackageAppIsPresent(string package){

		return true;
	}

	public void OnShare(){

		// The editor has no Android activity to start the intent from.
		if(Application.isEditor)
			return;

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),"https://play.google.com/store/apps/details?id=com.example.fightinggame");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Battle Of Super Saiyan 2");

		intentObject.Call<AndroidJavaObject>("setType", "text/plain");

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("startActivity", intentObject);
		
		// IsShare, and so the reward, is set only while Library.IsShare is still false.
		if(!Library.IsShare){
			
			Library.IsShare = IsShare = true;
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
		
		if(hasFocus){

			if(IsShare || IsLike){

				// 2000 coins for a share, or 1000 if IsLike is set, since IsLike wins when both
				// are set.
				int Coin = 2000;

				if(IsLike){
					Coin = 1000;
				}

				Library.Coins += Coin;

				Msgbox.Instance.Show("You've just received "+Coin+" coins.", MsgboxButtons.OK, MsgboxStatus.Information);

				// Both flags are cleared so the reward is paid once per share.
				IsShare = IsLike = false;

			}
		}
	}
}
