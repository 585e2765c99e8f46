/*
 * Each frame, deactivates this object once the scene's UnlockableObstacleTrigger reports
 * obstaclesunlocked; inactive objects stop updating.
 */
using UnityEngine;

public class UnlockableObstacle : MonoBehaviour
{
    void Update()
    {
        if (FindObjectOfType<UnlockableObstacleTrigger>().obstaclesunlocked == true)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
