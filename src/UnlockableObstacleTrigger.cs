/*
 * Unlocks once: the first Player collision sets obstaclesunlocked, activates every object in
 * buttons and plays the unlock effect; later collisions do nothing because the flag stays set.
 */
using UnityEngine;

public class UnlockableObstacleTrigger : MonoBehaviour
{
    public bool obstaclesunlocked;
    public GameObject[] buttons;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == ("Player") && obstaclesunlocked == false)
        {
            Debug.Log("obstacles unlocked");
            obstaclesunlocked = true;

            for(int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(true);
            }

            FindObjectOfType<audiomanagerEffects>().Play("ObstacleUnlocked/Locked");
        }
    }
}
