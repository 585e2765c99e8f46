/*
 * Drives the settings screen: each control's handler applies its change at once and stores it in
 * PlayerPrefs, and most handlers first hide the reset confirmation through No. Start copies stored
 * values into the controls and the engine only while the "startrun" pref is not 1, then sets it to
 * 1, so this load runs once until startrun sets the flag back to 0. Rebinding is a handshake:
 * SendText hands over the button label, StartAssignment launches AssignKey, OnGUI captures the
 * next key, and AssignKey writes it to GameManager.GM, the label and PlayerPrefs. Effect volume is
 * only stored here; audiomanagerEffects rereads it each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class SettingsMenuChanges : MonoBehaviour
{
    public static SettingsMenuChanges instance;

    public GameObject ConfirmationUI;

    public Text message;

    public Button keybindingbuttonforward;
    public Button keybindingbuttonback;
    public Button keybindingbuttonleft;
    public Button keybindingbuttonright;
    public Button keybindingbuttonpauseresume;
    public Button keybindingbuttonocib;
    public Button keybindingbuttonocrlb;

    public Toggle fullscreentoggle;
    public Image fullscreencheckmark;

    public Slider musicslider;
    public Slider effectsslider;

    public TMP_Dropdown resolutiondropdown;
    public TMP_Dropdown qualitydropdown;

    /// <summary>
    /// Filled from Screen.resolutions in the same order as the dropdown options, so a dropdown
    /// index is also an index into this array, which SetResolution relies on.
    /// </summary>
    Resolution[] resolutions;

    /// <summary>
    /// Label of the key button being rebound, set by SendText and rewritten by AssignKey once a key
    /// arrives.
    /// </summary>
    private TMP_Text buttonText;
    private KeyCode newKey;

    private Event keyevent;
    /// <summary>
    /// True from the start of AssignKey until OnGUI captures a key or CancelAssignment runs; while
    /// true, StartAssignment starts no new coroutine.
    /// </summary>
    bool waitingforkey;

    /// <summary>
    /// Music volume takes effect at once on the AudioSource of the audiomanagers object and is
    /// stored under "musicvolume".
    /// </summary>
    public void MusicVolume(float musicvolume)
    {
        No();
        PlayerPrefs.SetFloat("musicvolume", musicvolume);
        // Needs an audiomanagers in the scene or this throws.
        FindObjectOfType<audiomanagers>().GetComponent<AudioSource>().volume = musicvolume;
    }
    /// <summary>
    /// Only stores the value; audiomanagerEffects.Update copies "effectsvolume" into every effect
    /// source each frame, so the change is heard from the next frame on.
    /// </summary>
    public void EffectsVolume(float effectsvolume)
    {
        No();
        PlayerPrefs.SetFloat("effectsvolume", effectsvolume);
    }
    /// <summary>
    /// Plays LevelComplete so the new effects volume can be heard;
    /// settingsmenuvisible.CloseSettingsMenu stops it again.
    /// </summary>
    public void TestEffectsVolume()
    {
        No();
        FindObjectOfType<audiomanagerEffects>().Play("LevelComplete");
    }
    public void SetQuality(int qualityindex)
    {
        No();
        QualitySettings.SetQualityLevel(qualityindex);
        PlayerPrefs.SetInt("qualityindex", qualityindex);
    }

    /// <summary>
    /// The pref is written first and read back, so the toggle, Screen.fullScreen and the checkmark
    /// all follow the stored value; for example false stores 0 and turns all three off.
    /// </summary>
    public void SetFullscreen(bool isfullscreen)
    {
        No();
        if (isfullscreen == true)
        {
            PlayerPrefs.SetInt("isfullscreen", 1);
            fullscreentoggle.isOn = PlayerPrefs.GetInt("isfullscreen") != 0;
            Screen.fullScreen = fullscreentoggle.isOn;
            fullscreencheckmark.enabled = fullscreentoggle.isOn;
        }
        else
        {
            PlayerPrefs.SetInt("isfullscreen", 0);
            fullscreentoggle.isOn = PlayerPrefs.GetInt("isfullscreen") != 0;
            Screen.fullScreen = fullscreentoggle.isOn;
            fullscreencheckmark.enabled = fullscreentoggle.isOn;
        }
    }
    void Start()
    {
        
        // startrun.Awake sets this pref to 0 and the end of this block sets it to 1, so later
        // Start calls skip the whole load, including filling the resolution list.
        if (PlayerPrefs.GetInt("startrun") != 1)
        {
            waitingforkey = false;
            for (int i = 0; i < 7; i++)
            {

                keybindingbuttonforward.GetComponentInChildren<TMP_Text>().text = GameManager.GM.forward.ToString();
                keybindingbuttonback.GetComponentInChildren<TMP_Text>().text = GameManager.GM.back.ToString();
                keybindingbuttonleft.GetComponentInChildren<TMP_Text>().text = GameManager.GM.left.ToString();
                keybindingbuttonright.GetComponentInChildren<TMP_Text>().text = GameManager.GM.right.ToString();
                keybindingbuttonpauseresume.GetComponentInChildren<TMP_Text>().text = GameManager.GM.pauseresume.ToString();
                keybindingbuttonocib.GetComponentInChildren<TMP_Text>().text = GameManager.GM.ocib.ToString();
                keybindingbuttonocrlb.GetComponentInChildren<TMP_Text>().text = GameManager.GM.ocrlb.ToString();

            }

            // Each control takes the stored value, or its default when none was saved.
            float musicvolume = PlayerPrefs.GetFloat("musicvolume", 0.3f);
            musicslider.value = musicvolume;

            float effectsvolume = PlayerPrefs.GetFloat("effectsvolume", 0.5f);
            effectsslider.value = effectsvolume;

            int qualityindex = PlayerPrefs.GetInt("qualityindex", 1);
            qualitydropdown.value = qualityindex;
            QualitySettings.SetQualityLevel(qualityindex);

            int isfullscreen = PlayerPrefs.GetInt("isfullscreen", 1);
            fullscreentoggle.isOn = isfullscreen != 0;
            Screen.fullScreen = fullscreentoggle.isOn;
            fullscreencheckmark.enabled = fullscreentoggle.isOn;

            resolutions = Screen.resolutions;
            resolutiondropdown.ClearOptions();
            List<string> options = new List<string>();

            for (int i = 0; i < resolutions.Length; i++)
            {
                // Labels are width, a capital X, then height; a 1920 by 1080 mode becomes
                // 1920X1080.
                string option = resolutions[i].width + "X" + resolutions[i].height;
                options.Add(option);
            }
            resolutiondropdown.AddOptions(options);
            // The saved index, or 0 when none was saved, picks the entry; the value is then
            // written back so the pref exists afterwards.
            resolutiondropdown.value = PlayerPrefs.GetInt("resolutionvalue");
            resolutiondropdown.RefreshShownValue();
            PlayerPrefs.SetInt("resolutionvalue", resolutiondropdown.value);
            PlayerPrefs.SetInt("startrun", 1);
        }

    }
    /// <summary>
    /// Hides the reset confirmation panel, so a settings change made while the panel is open also
    /// dismisses it.
    /// </summary>
    public void No()
    {
        ConfirmationUI.SetActive(false);
    }
    public void ToggleConfirmationUI()
    {
        if (ConfirmationUI.activeSelf == false)
        {
            ConfirmationUI.SetActive(true);
        }
        else
        {
            ConfirmationUI.SetActive(false);
        }
    }
    /// <summary>
    /// Restores defaults: music 0.3, effects 0.5, quality 1, fullscreen on, the first resolution
    /// entry, and keys W, S, A, D, Escape, I, R. Each value is written to PlayerPrefs first and
    /// then read back into its control, the engine or GameManager.GM, so they agree.
    /// </summary>
    public void ResetSettingsToDefault()
    {
        
        PlayerPrefs.SetFloat("musicvolume", 0.3f);
        musicslider.value = PlayerPrefs.GetFloat("musicvolume");

        PlayerPrefs.SetFloat("effectsvolume", 0.5f);
        effectsslider.value = PlayerPrefs.GetFloat("effectsvolume");

        PlayerPrefs.SetInt("qualityindex", 1);
        qualitydropdown.value = PlayerPrefs.GetInt("qualityindex");
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("qualityindex"));

        PlayerPrefs.SetInt("isfullscreen", 1);
        fullscreentoggle.isOn = PlayerPrefs.GetInt("isfullscreen") != 0;
        Screen.fullScreen = fullscreentoggle.isOn;
        fullscreencheckmark.enabled = fullscreentoggle.isOn;

        resolutions = Screen.resolutions;
        resolutiondropdown.ClearOptions();
        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "X" + resolutions[i].height;
            options.Add(option);
        }
        resolutiondropdown.AddOptions(options);
        // Unlike Applyfirstsettings, the reset does not look up the current resolution; it picks
        // index 0, the first mode Screen.resolutions lists.
        resolutiondropdown.value = 0;
        resolutiondropdown.RefreshShownValue();
        PlayerPrefs.SetInt("resolutionvalue", resolutiondropdown.value);

        PlayerPrefs.SetString("forwardkey", "W");
        PlayerPrefs.SetString("backkey", "S");
        PlayerPrefs.SetString("leftkey", "A");
        PlayerPrefs.SetString("rightkey", "D");
        PlayerPrefs.SetString("pauseresumekey", "Escape");
        PlayerPrefs.SetString("ocibkey", "I");
        PlayerPrefs.SetString("ocrlbkey", "R");
        // Enum.Parse turns stored names back into KeyCode values; a name must match a KeyCode
        // member exactly, as those written here and by AssignKey do, or Parse throws.
        GameManager.GM.forward = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("forwardkey", "W"));
        GameManager.GM.back = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("backkey", "S"));
        GameManager.GM.left = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("leftkey", "A"));
        GameManager.GM.right = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("rightkey", "D"));
        GameManager.GM.pauseresume = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("pauseresumekey", "Escape"));
        GameManager.GM.ocib = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ocibkey", "I"));
        GameManager.GM.ocrlb = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ocrlbkey", "R"));
        keybindingbuttonforward .GetComponentInChildren<TMP_Text>().text = GameManager.GM.forward.ToString();
        keybindingbuttonback.GetComponentInChildren<TMP_Text>().text = GameManager.GM.back.ToString();
        keybindingbuttonleft.GetComponentInChildren<TMP_Text>().text = GameManager.GM.left.ToString();
        keybindingbuttonright.GetComponentInChildren<TMP_Text>().text = GameManager.GM.right.ToString();
        keybindingbuttonpauseresume.GetComponentInChildren<TMP_Text>().text = GameManager.GM.pauseresume.ToString();
        keybindingbuttonocib.GetComponentInChildren<TMP_Text>().text = GameManager.GM.ocib.ToString();
        keybindingbuttonocrlb.GetComponentInChildren<TMP_Text>().text = GameManager.GM.ocrlb.ToString();
        No();
    }
    /// <summary>
    /// Loads stored settings into the controls like Start but without the startrun check and
    /// without key labels, and picks the resolution entry matching the current screen instead of
    /// the saved index, which it does not store.
    /// </summary>
    public void Applyfirstsettings()
    {
        float musicvolume = PlayerPrefs.GetFloat("musicvolume", 0.3f);
        musicslider.value = musicvolume;

        float effectsvolume = PlayerPrefs.GetFloat("effectsvolume", 0.5f);
        effectsslider.value = effectsvolume;

        int qualityindex = PlayerPrefs.GetInt("qualityindex", 1);
        qualitydropdown.value = qualityindex;
        QualitySettings.SetQualityLevel(qualityindex);

        int isfullscreen = PlayerPrefs.GetInt("isfullscreen", 1);
        fullscreentoggle.isOn = isfullscreen != 0;
        Screen.fullScreen = fullscreentoggle.isOn;
        fullscreencheckmark.enabled = fullscreentoggle.isOn;

        resolutions = Screen.resolutions;
        resolutiondropdown.ClearOptions();
        List<string> options = new List<string>();

        int currentresolutionindex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "X" + resolutions[i].height;
            options.Add(option);

            // A mode matches on width and height only and later matches overwrite earlier ones, so
            // with several 1920X1080 entries the last is chosen; with no match index 0 stays.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentresolutionindex = i;
            }
        }
        resolutiondropdown.AddOptions(options);
        resolutiondropdown.value = currentresolutionindex;
        resolutiondropdown.RefreshShownValue();
    }

    //rebinding keys
    public void CancelAssignment()
    {
        // StopAllCoroutines ends a pending AssignKey; clearing waitingforkey lets the next key
        // button start a new one.
        message.enabled = false;
        StopAllCoroutines();
        waitingforkey = false;
    }
    /// <summary>
    /// The first key event seen while waitingforkey is set goes into newKey; clearing the flag ends
    /// WaitForKey's loop and makes later events be ignored.
    /// </summary>
    private void OnGUI()
    {
        keyevent = Event.current;

        if (keyevent.isKey && waitingforkey)
        {
            newKey = keyevent.keyCode;
            waitingforkey = false;
            
        }
    }
    /// <summary>
    /// Ignored while another key is still awaited, so only one AssignKey runs at a time; SendText
    /// must already have supplied this button's label, since AssignKey writes into buttonText.
    /// </summary>
    public void StartAssignment(string KeyName)
    {
        No();
        if (!waitingforkey)
        {
            StartCoroutine(AssignKey(KeyName));
            
        }
    }
    /// <summary>
    /// Shows the press-a-key message and remembers which label AssignKey will update.
    /// </summary>
    public void SendText(TMP_Text text)
    {
        message.enabled = true;
        buttonText = text;
    }

    IEnumerator WaitForKey()
    {
        // Waits, a frame at a time, until OnGUI has captured a key and cleared waitingforkey.
        while (waitingforkey)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Sets waitingforkey, yields until OnGUI has stored a key, then routes it by KeyName.
    /// </summary>
    public IEnumerator AssignKey(string KeyName)
    {
        waitingforkey = true;
        yield return WaitForKey();
       
        // Each case sets the matching GameManager.GM field, the label and the pref "<name>key" to
        // the KeyCode name, e.g. "forward" with Q stores "Q" under forwardkey; an unknown name
        // changes nothing and leaves the message shown.
        switch (KeyName)
        {
            case "forward":
                GameManager.GM.forward = newKey;
                buttonText.text = GameManager.GM.forward.ToString();
                PlayerPrefs.SetString("forwardkey", GameManager.GM.forward.ToString());
                message.enabled = false;
                break;
            case "back":
                GameManager.GM.back = newKey;
                buttonText.text = GameManager.GM.back.ToString();
                PlayerPrefs.SetString("backkey", GameManager.GM.back.ToString());
                message.enabled = false;
                break;
            case "left":
                GameManager.GM.left = newKey;
                buttonText.text = GameManager.GM.left.ToString();
                PlayerPrefs.SetString("leftkey", GameManager.GM.left.ToString());
                message.enabled = false;
                break;
            case "right":
                GameManager.GM.right = newKey;
                buttonText.text = GameManager.GM.right.ToString();
                PlayerPrefs.SetString("rightkey", GameManager.GM.right.ToString());
                message.enabled = false;
                break;
            case "pauseresume":
                GameManager.GM.pauseresume = newKey;
                buttonText.text = GameManager.GM.pauseresume.ToString();
                PlayerPrefs.SetString("pauseresumekey", GameManager.GM.pauseresume.ToString());
                message.enabled = false;
                break;
            case "ocib":
                GameManager.GM.ocib = newKey;
                buttonText.text = GameManager.GM.ocib.ToString();
                PlayerPrefs.SetString("ocibkey", GameManager.GM.ocib.ToString());
                message.enabled = false;
                break;
            case "ocrlb":
                GameManager.GM.ocrlb = newKey;
                buttonText.text = GameManager.GM.ocrlb.ToString();
                PlayerPrefs.SetString("ocrlbkey", GameManager.GM.ocrlb.ToString());
                message.enabled = false;
                break;

        }

        yield return null;
    }


    /// <summary>
    /// resolutionindex indexes the array filled with the dropdown options; the current fullscreen
    /// state is kept, and the dropdown's value is what gets stored.
    /// </summary>
    public void SetResolution(int resolutionindex)
    {
        No();
        Resolution resolution = resolutions[resolutionindex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt("resolutionvalue", resolutiondropdown.value);
    }

}
