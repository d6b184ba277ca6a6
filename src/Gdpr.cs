/*
 * Shows or hides a consent panel and a privacy button, and stores the player's ad-personalization
 * choice under the PlayerPrefs key "gdpr". In that key, 100 means unset, 0 means accepted, 1 means
 * declined, and 88 marks a reply without "true" for a non-special locale. Start combines the
 * stored value with the LocalGdpr locale result. While the value is unset and the device is
 * online, Start or LateUpdate starts WaitForRequest, which opens the panel when the reply contains
 * "true".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Gdpr : MonoBehaviour
{
    public Toggle personalizedToggle;
    public GameObject privacyButton;
    public GameObject panelForGdpr;
    /// <summary>
    /// Assigned in Start before any request begins, so WaitForRequest can read isSpecial.
    /// </summary>
    LocalGdpr.GdprCountry gdprResult;
    /// <summary>
    /// Limits LateUpdate to sending one request.
    /// </summary>
    public bool panelFromUpdatedDone = false;
    // Use this for initialization
    void Start()
    {
        gdprResult = LocalGdpr.GetLocaleCodeAvailability();
        if(gdprResult.isSpecial && (PlayerPrefs.GetInt("gdpr", 100) == 100)) {
            privacyButton.SetActive(false);
            panelForGdpr.SetActive(true);
        }

        if (PlayerPrefs.GetInt("gdpr", 100) == 88){
            privacyButton.SetActive(false);
        }
        
        // Runs after the special-locale check, so an unavailable locale hides both objects even if
        // the panel was just opened.
        if (!gdprResult.available){
            privacyButton.SetActive(false);
            panelForGdpr.SetActive(false);
        }

        if(Application.internetReachability == NetworkReachability.NotReachable){
            Debug.Log("Error. Check internet connection!");
        }else{
            if(PlayerPrefs.GetInt("gdpr", 100) == 100) {
                personalizedToggle.isOn = true;
                string url = "http://adservice.google.com/getconfig/pubvendors";
                WWW www = new WWW(url);
                StartCoroutine(WaitForRequest(www));
            }
            // With no default given, an unset key reads 0 here, so the toggle stays on.
            if (PlayerPrefs.GetInt("gdpr") == 1){
                personalizedToggle.isOn = false;
            }
            else
            {
                personalizedToggle.isOn = true;
            }
        }
    }

    public void onShowToggle(){
        print(PlayerPrefs.GetInt("gdpr"));
        if (PlayerPrefs.GetInt("gdpr") == 1){
            personalizedToggle.isOn = false;
        }else{
            personalizedToggle.isOn = true;
        }
    }

    public void onSubmit()
    {
        print(personalizedToggle.isOn);
        if (personalizedToggle.isOn){
            // Either value differs from 100, so the unset checks in Start and LateUpdate stop
            // firing.
            PlayerPrefs.SetInt("gdpr", 0);
        }else{
            PlayerPrefs.SetInt("gdpr", 1);
        }
    }

    void LateUpdate(){
        if(Application.internetReachability != NetworkReachability.NotReachable){
            if (PlayerPrefs.GetInt("gdpr", 100) == 100 && !panelFromUpdatedDone){
                panelFromUpdatedDone = true;
                personalizedToggle.isOn = true;
                string url = "http://adservice.google.com/getconfig/pubvendors";
                WWW www = new WWW(url);
                StartCoroutine(WaitForRequest(www));
            }
        }
    }

    IEnumerator WaitForRequest(WWW www){
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.data);
			Debug.Log(www.text.Contains("true"));
            if (www.text.Contains("true")){
                privacyButton.SetActive(false);
                panelForGdpr.SetActive(true);
            }else{

                // Special locales keep the panel as Start left it, and the stored 88 hides the
                // privacy button on later launches.
                if (!gdprResult.isSpecial){
                    privacyButton.SetActive(false);
                    panelForGdpr.SetActive(false);
                    PlayerPrefs.SetInt("gdpr", 88);
                }
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }    
    }
}
