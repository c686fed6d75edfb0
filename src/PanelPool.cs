/*
 * Pools UI panels loaded from Resources paths, in the same way as ObjectPool. Each Pop restarts
 * the panel's tweens, places it under the given parent (or at the scene root) with a reset
 * transform, and activates it. Push hands the panel back to the stack for its path, parents it
 * under the pool and deactivates it. Get finds an active panel by its asset name, so callers can
 * close a panel they did not keep a reference to. Clear destroys both active and free panels and
 * empties all three collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelPool : Singleton<PanelPool>
{
    protected Dictionary<string, Stack<GameObject>> m_rFreePanels = new Dictionary<string, Stack<GameObject>>();
    /// <summary>
    /// Maps every panel instance created here to its path's free stack, so Push needs no path.
    /// </summary>
    protected Dictionary<GameObject, Stack<GameObject>> m_rPanels = new Dictionary<GameObject, Stack<GameObject>>();
    protected HashSet<GameObject> m_rActivePanels = new HashSet<GameObject>();

    public override void Clear()
    {
        foreach (GameObject rPanel in m_rActivePanels)
        {
            if (!rPanel) { continue; }
            
            Object.Destroy(rPanel);
        }

        m_rActivePanels.Clear();

        foreach (KeyValuePair<string, Stack<GameObject>> pair in m_rFreePanels)
        {
            foreach (GameObject rPanel in pair.Value)
            {
                if (!rPanel) { continue; }

                Object.Destroy(rPanel);
            }
        }

        m_rPanels.Clear();
        m_rFreePanels.Clear();
    }

    /// <summary>
    /// Takes the asset name, not the path: Instantiate names a copy with a "(Clone)" suffix. For
    /// example, Get("PanelLoading") matches an instance of "Prefab/UI/Panel/PanelLoading" named
    /// "PanelLoading(Clone)". Returns the first match, or null if none is active.
    /// </summary>
    public GameObject Get(string strPrefab)
    {
        strPrefab = StringHelper.Plus(strPrefab, "(Clone)");

        foreach (GameObject rPanel in m_rActivePanels)
        {
            if (string.Equals(strPrefab, rPanel.name)) 
            {
                return rPanel;
            }
        }

        return null;
    }

    public GameObject Pop(string strPrefab, Transform rParent = null)
    {
        Stack<GameObject> rFreePanels = null;

        if (!m_rFreePanels.TryGetValue(strPrefab, out rFreePanels))
        {
            rFreePanels = new Stack<GameObject>();
            m_rFreePanels.Add(strPrefab, rFreePanels);
        }

        GameObject rPanel = null;

        if (rFreePanels.Count <= 0)
        {
            rPanel = Object.Instantiate(Resources.Load(strPrefab)) as GameObject;
            m_rPanels.Add(rPanel, rFreePanels);
        }
        else
        {
            rPanel = rFreePanels.Pop();
        }

        m_rActivePanels.Add(rPanel);

        // Every tween under the panel, including a reused one, restarts from the beginning, so the
        // opening animation plays again.
        UITweener[] rTweeners = rPanel.GetComponentsInChildren<UITweener>();

        foreach (UITweener rTweener in rTweeners)
        {
            rTweener.ResetToBeginning();
            rTweener.PlayForward();
        }

        // A null parent puts the panel at the scene root; its local transform is then reset to
        // identity.
        rPanel.transform.parent = rParent;
        rPanel.transform.localPosition = Vector3.zero;
        rPanel.transform.localRotation = Quaternion.identity;
        rPanel.transform.localScale = Vector3.one;
        rPanel.SetActive(true);

        return rPanel;
    }

    public void Push(GameObject rPanel)
    {
        if (!rPanel) { return; }
        // Panels not currently out of this pool are ignored, so a repeated Push does nothing.
        if (!m_rActivePanels.Contains(rPanel)) { return; }

        Stack<GameObject> rFreePanels = null;

        if (m_rPanels.TryGetValue(rPanel, out rFreePanels))
        {
            rFreePanels.Push(rPanel);

            m_rActivePanels.Remove(rPanel);
            // Parked panels sit under the pool object until the next Pop reparents them.
            rPanel.transform.parent = transform;
            rPanel.SetActive(false);
        }
    }
}
