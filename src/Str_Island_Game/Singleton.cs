using UnityEngine;

namespace Str_Island_Game
{
    /// <summary>
    /// One instance per scene: the one already in the scene, else one made on a new object.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }

                return _instance;
            }
        }
    }
}
