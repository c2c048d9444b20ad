/*
 * Lazily finds and caches the scene's object of type T, searching again whenever the cache is null
 * or its object was destroyed, and logs an error when the scene has none.
 */
using UnityEngine;

public class Singleton<T>  : MonoBehaviour where T:MonoBehaviour
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            
                if (instance == null)
                {
                    Debug.LogError("An instance of " + typeof(T) + 
                        " is needed in the scene, but there is none.");
                }
            }
        
            return instance;
        }
    }
}
