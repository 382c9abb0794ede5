/*
 * Generic component singleton. Instance finds an existing T in the scene or creates a host
 * GameObject for one. Awake registers only the first instance, and quitting clears the reference.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{

    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    instance = new GameObject("Mono Single of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }

    private void OnApplicationQuit()
    {
        instance = null;
    }

}
