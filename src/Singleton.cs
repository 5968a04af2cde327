/*
 * Gives each subclass a static instance, found in the scene on first access and cached; if none is
 * found it logs an error and returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static T _instance;
    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    Debug.LogError("Cannot find " + typeof(T) + "!");
                }
            }

            return _instance;
        }
    }
}
