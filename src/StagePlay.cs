/*
 * Starts a match scene. Awake empties the object and panel pools. The Start coroutine builds the
 * arena and covers the screen with a black panel until both the player and the target actor exist,
 * then swaps that panel for the stage-in effect. Pausing the application opens a pause panel.
 */
using UnityEngine;
using System.Collections;


public class StagePlay : StageBase
{
    // ------------------------------------------------------

    protected override void
    Awake()
    {
        base.Awake();

        Singleton<ObjectPool>.Ref.Clear();
        Singleton<PanelPool>.Ref.Clear();
    }

    // ------------------------------------------------------

    protected IEnumerator
    Start()
    {
        GameObject rArenaPrefab = Resources.Load("Prefab/Arena/Arena00") as GameObject;
        Instantiate(rArenaPrefab);

        Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/Black");

        // Checked once per frame. If either actor never appears, the black panel stays up and the
        // coroutine never finishes.
        while (ActorData.Ref.Player == null ||
               ActorData.Ref.Target == null)
            yield return null;

        // The panel popped by its path is found again by the short name "Black" and returned to
        // the pool.
        Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("Black"));
        Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageIn");
    }

    // ------------------------------------------------------

    protected void
    OnApplicationPause(bool bPause)
    {
        if (bPause == true)
        {
            // Runs only when the application goes into pause; the lookup keeps a second pause
            // panel from opening if one is already shown.
            GameObject rObject = Singleton<PanelPool>.Ref.Get("PanelPause");
            if (rObject == null)
                Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelPause");
        }
    }
}
