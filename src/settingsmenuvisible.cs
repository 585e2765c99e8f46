/*
 * Opens and closes the settings panel; closing also stops the LevelComplete sound the volume test
 * may have started.
 */
using UnityEngine;

public class settingsmenuvisible : MonoBehaviour
{
    public GameObject SettingsMenu;

    public void OpenSettingsMenu()
    {
        SettingsMenu.SetActive(true);
    }
    public void CloseSettingsMenu()
    {
        FindObjectOfType<audiomanagerEffects>().Stop("LevelComplete");
        SettingsMenu.SetActive(false);
    }

}
