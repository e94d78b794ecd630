/*
 * Keeps one music object alive across scene loads. The first to wake becomes the instance and
 * persists, and any later copy destroys itself.
 */
using UnityEngine;

public class GameMusicSingleton : MonoBehaviour
{
    private static GameMusicSingleton instance = null;

    public static GameMusicSingleton Instance
    {
        get {return instance;}
    }

    void Awake()
    {
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
