using UnityEngine;

namespace HT.Common.Unity
{
    /// <summary>
    /// Gives the one T in the scene, putting a T on a new GameObject the first time it is asked for.
    /// </summary>
    public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance
        {
            get
            {
                T instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
