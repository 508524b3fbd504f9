/*
 * Gives a MonoBehaviour type a static Instance that finds the object of that type in the scene on
 * first use and caches it, logging an error when none exists. OnEnable removes extra copies so
 * that one survives.
 */
using UnityEngine;

namespace Utils
{
    public class SingletonComponent<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        public static T Instance
        {
            get
            {
                // Unity objects compare equal to null once destroyed, so a destroyed instance is
                // looked up again here.
                if( _instance == null )
                {
                    _instance = FindObjectOfType<T>();
                    if( _instance == null )
                    {
                        Debug.LogError( string.Format( "Singleton {0} was not found!", typeof( T ) ) );
                    }
                }

                return _instance;
            }
        }

        private void OnEnable()
        {
            T[] instances = FindObjectsOfType<T>();
            // Every enabled copy but the instance destroys its own game object, so the scene keeps
            // one survivor.
            if( instances.Length > 1 && Instance != this )
            {
                Debug.LogWarning( string.Format( "Singleton {0} should be the only instance!", typeof( T ) ) );
                Destroy( this.gameObject );
            }
        }
    }
}
