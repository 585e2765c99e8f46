/*
 * Keeps one music object across scene loads; any later instance destroys itself before reaching
 * DontDestroyOnLoad.
 */
using UnityEngine;
using UnityEngine.Audio;

public class audiomanagers : MonoBehaviour
{
    public static audiomanagers instance;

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
    }

}
