/*
 * Reuses GameObjects loaded from Resources paths instead of destroying them. Pop takes a free
 * instance from the stack for that path, or instantiates a new one and records which stack it
 * belongs to. Push hands an active instance back to that stack and deactivates it. The three
 * collections stay in step: an instance is either in m_rActiveObjects or on its stack, and
 * m_rObjects always knows its stack. Clear destroys both groups and forgets all entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : Singleton<ObjectPool>
{
    /// <summary>
    /// Free, inactive instances, kept per Resources path.
    /// </summary>
    protected Dictionary<string, Stack<GameObject>> m_rFreeObjects = new Dictionary<string, Stack<GameObject>>();
    /// <summary>
    /// Maps every instance created here to its path's stack, so Push needs no path.
    /// </summary>
    protected Dictionary<GameObject, Stack<GameObject>> m_rObjects = new Dictionary<GameObject, Stack<GameObject>>();
    protected HashSet<GameObject> m_rActiveObjects = new HashSet<GameObject>();

    public override void Clear()
    {
        // Entries already destroyed elsewhere fail Unity's null check and are skipped.
        foreach (GameObject rObject in m_rActiveObjects)
        {
            if (!rObject) { continue; }
            
            Object.Destroy(rObject);
        }

        m_rActiveObjects.Clear();

        foreach (KeyValuePair<string, Stack<GameObject>> pair in m_rFreeObjects)
        {
            foreach (GameObject rObject in pair.Value)
            {
                if (!rObject) { continue; }
                
                Object.Destroy(rObject);
            }
        }

        m_rObjects.Clear();
        m_rFreeObjects.Clear();
    }

    /// <summary>
    /// rPos is a local position; when no parent is given, the instance is parented under the pool's
    /// own object.
    /// </summary>
    public GameObject Pop(string strPrefab, Vector3 rPos = new Vector3(), Transform rParent = null)
    {
        Stack<GameObject> rFreeObjects = null;

        if (!m_rFreeObjects.TryGetValue(strPrefab, out rFreeObjects))
        {
            rFreeObjects = new Stack<GameObject>();
            m_rFreeObjects.Add(strPrefab, rFreeObjects);
        }

        GameObject rObject = null;

        if (rFreeObjects.Count <= 0)
        {
            // strPrefab must be a Resources path to a GameObject prefab, or the new instance can't
            // be recorded.
            rObject = Object.Instantiate(Resources.Load(strPrefab)) as GameObject;
            m_rObjects.Add(rObject, rFreeObjects);
        }
        else
        {
            rObject = rFreeObjects.Pop();
        }

        m_rActiveObjects.Add(rObject);
        rObject.transform.parent = rParent ? rParent : transform;
        rObject.transform.localPosition = rPos;
        rObject.SetActive(true);
        
        return rObject;
    }

    public void Push(GameObject rObject)
    {
        if (!rObject) { return; }
        // Only instances currently out of this pool are accepted, so pushing twice cannot put one
        // object on its stack twice.
        if (!m_rActiveObjects.Contains(rObject)) { return; }

        Stack<GameObject> rFreeObjects = null;

        if (m_rObjects.TryGetValue(rObject, out rFreeObjects))
        {
            rFreeObjects.Push(rObject);

            m_rActiveObjects.Remove(rObject);
            rObject.SetActive(false);
        }
    }
}
