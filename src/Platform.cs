/*
 * While Escape is held, each frame shows a quit confirmation, reusing an active message panel so
 * no second one opens; confirming calls Application.Quit.
 */
using UnityEngine;

public class Platform : Singleton<Platform>
{
    public void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            GameObject rPrefab = Singleton<PanelPool>.Ref.Get("PanelMessage");

            if (!rPrefab)
            {
                rPrefab = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
            }

            PanelMessage rMessage = rPrefab.GetComponent<PanelMessage>();
            rMessage.SetParam(ScriptHelper.GetLocalizeById(15), Application.Quit);
        }
    }
}
