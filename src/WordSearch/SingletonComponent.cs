using UnityEngine;

namespace WordSearch
{
    /// <summary>
    /// A component that a scene holds once; Instance is set when it awakes.
    /// </summary>
    public class SingletonComponent<T> : MonoBehaviour where T : Object
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = this as T;
        }
    }
}
