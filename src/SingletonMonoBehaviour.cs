/*
 * Gives each subclass T a static Instance that is found lazily with FindObjectOfType and then
 * cached.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : MonoBehaviour
{
    static T instance = default(T);
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                // When no object of type T exists, it logs an error and returns null, and the
                // search runs again on the next access.
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }
}
