/*
 * Gives each subclass one shared instance through Ref. Ref finds an existing one in the scene, or
 * else creates a GameObject named after the type that persists across scene loads. On quit, each
 * instance runs Clear and drops its cached reference.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T m_rInstance;

    public static T Ref
    {
        get
        {
            if (!m_rInstance)
                m_rInstance = FindObjectOfType(typeof(T)) as T;
            if (!m_rInstance)
            {
                m_rInstance = new GameObject(typeof(T).ToString()).AddComponent(typeof(T)) as T;
                // Only instances created here are kept alive across scene loads; one found in the
                // scene keeps its scene's lifetime.
                DontDestroyOnLoad(m_rInstance);
            }        

            return m_rInstance;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void Clear()
    {
    }

    private void OnApplicationQuit() 
    { 
        Clear();

        m_rInstance = null;
    }
}
