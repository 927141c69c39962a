/*
 * Keeps one persistent instance: the first to wake becomes Instance and survives scene loads, and
 * any later copy destroys its own GameObject.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    static DDOL _instance;

    public static DDOL Instance { get { return _instance; } }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
