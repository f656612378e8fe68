/*
 * Grants in-game rewards after calling static methods on an Android Java class. Awake picks its
 * references by scene: the Buttons component in "Main Scene", otherwise the Information object. It
 * then starts the free-coin cooldown countdown. ShowRewardedAd calls the Java method and passes a
 * Finished result to HandleShowResult. That method rewards a pending launch, a level-clear bonus,
 * a revival or free coins, depending on ADSAction and shared Library state.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using System.Collections;

public enum ADSActions {
    Revival,
    FreeCoins
}

public class Ads : MonoBehaviour {
    #region UserComp
    [HideInInspector] public Lose lose;
    [HideInInspector] public Launch launch;
    [HideInInspector] public InterstitialAd interstitial;

    Buttons buttons;
    Information ifm;

    public ADSActions ADSAction;

    private bool IsMainScene;
    #endregion

    void Awake() {
        if (SceneManager.GetActiveScene().name.Equals("Main Scene")) {
            buttons = GameObject.Find("UI").transform.FindChild("Buttons").GetComponent<Buttons>();
            IsMainScene = true;
        }
        else
            ifm = GameObject.Find("Information").GetComponent<Information>();

        RequestInterstitial();
        StartCoroutine(CooldownFreeCoins());
    }

    void RequestInterstitial() {
    }

    public void OnShowInterstitial() {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.hatred.regret.Ryze");
        cls_UnityPlayer.CallStatic("oPopupFull");
    }

    public bool ShowRewardedAd() {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.hatred.regret.Ryze");
        cls_UnityPlayer.CallStatic("oVideo");
        // HandleShowResult gets Finished on every call, whatever the Java call did.
        HandleShowResult(ShowResult.Finished);
        return true;
    }

    void HandleShowResult(ShowResult result) {
        if (ifm != null)
            ifm.transform.FindChild("Level Clear").FindChild("Gift").gameObject.SetActive(false);

        switch (result) {
            case ShowResult.Finished:
                // A set launch takes priority and is cleared after one reward, so the next reward
                // falls through to the ADSAction branches.
                if (launch != null) {
                    launch.OnReward();
                    launch = null;
                } else {
                    if (ADSAction == ADSActions.Revival) {
                        // ifm is assigned in Awake only outside Main Scene.
                        if (ifm.isLevelClear) {
                            // The integer Range excludes its maximum, so the bonus is 300 to 499
                            // coins.
                            int rnd = UnityEngine.Random.Range(300, 500);
                            ifm.PlusCoins(rnd);
                            Library.alert.Show("You've just received " + rnd + " coins.", 3f);
                        }
                        else
                            lose.OnRevivalPlayer();
                    } else {
                        Library.Coins += 100;
                        Library.CoolDownFreeCoins = 60;
                        StartCoroutine(CooldownFreeCoins());
                        // CallbackExit uses buttons, which Awake assigns only in Main Scene.
                        Msgbox.Instance.Show("You've just received 100 coins.", MsgboxButtons.OK, MsgboxStatus.Information, CallbackExit);
                    }
                }
                break;
            case ShowResult.Failed:
                    if (ADSAction == ADSActions.Revival) Library.alert.Show("The ad failed to be shown.", 3f);
                    break;
        }
    }

    void CallbackExit() {
        buttons.OnOpen();
    }

    IEnumerator CooldownFreeCoins() {
        // Decrements the shared counter once per second until it reaches 0, so a value of 60 ends
        // after about 60 seconds.
        if (Library.CoolDownFreeCoins != 0) {
            while (Library.CoolDownFreeCoins != 0) {
                yield return new WaitForSeconds(1);
                Library.CoolDownFreeCoins--;
            }
        }

        yield break;
    }
}
