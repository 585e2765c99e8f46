/*
 * Holds seven key bindings as KeyCode fields. The first instance becomes GameManager.GM and is
 * kept through scene loads, and any later one destroys its own object in Awake. Each binding is
 * read from PlayerPrefs as a KeyCode name, with a default letter or key used when nothing is
 * stored.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager GM;

    public KeyCode forward;
    public KeyCode back;
    public KeyCode left;
    public KeyCode right;
    public KeyCode pauseresume;
    public KeyCode ocib;
    public KeyCode ocrlb;

    void Awake()
    {
        // First instance wins and survives scene loads, as in startrun and audiomanagers.
        if (GM == null)
        {
            GM = this;
        }
        else
        {
            Destroy(gameObject);
            // Returning here means a duplicate neither survives scene loads nor loads any
            // bindings.
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Loads the bindings that AssignKey and ResetSettingsToDefault store as enum names.
        forward = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("forwardkey", "W"));
        back = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("backkey", "S"));
        left = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("leftkey", "A"));
        right = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("rightkey", "D"));
        pauseresume = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("pauseresumekey", "Escape"));
        ocib = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ocibkey", "I"));
        ocrlb = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ocrlbkey", "R"));
    }
}
