/*
 * Persists one instance across scene loads; the first instance sets the "startrun" pref to 0 so
 * SettingsMenuChanges.Start loads settings again, then hides Startrun.
 */
using UnityEngine;

public class startrun : MonoBehaviour
{
    public static startrun instance;
    public GameObject Startrun;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        PlayerPrefs.SetInt("startrun", 0);
        Startrun.SetActive(false);
    }

}
