/*
 * One selectable friend row. SetParam fills the name and picture and stores the id, and toggling
 * keeps PanelFriend's CheckList in step with the checkbox.
 */
using UnityEngine;

public class ItemFriend : ItemBase
{
    public UIToggle m_rCheck;
    public UILabel m_rName;
    public UITexture m_rPicture;

    private string m_strId = string.Empty;

    public void SetParam(string strName, Texture2D rPicture, string strId)
    {
        m_rName.text = strName;
        m_rPicture.mainTexture = rPicture;

        m_strId = strId;
    }
    public void SetCheck(bool bValue)
    {
        m_rCheck.value = bValue;
        // Setting the toggle from code is followed by OnCheck so the shared list matches the new
        // value.
        OnCheck();
    }

    public void OnCheck()
    {
        GameObject rPanel = Singleton<PanelPool>.Ref.Get(typeof(PanelFriend).Name);
        PanelFriend rPanelFriend = rPanel.GetComponent<PanelFriend>();

        if (m_rCheck.value)
        {
            // The Contains guards keep each id in the list at most once.
            if (!rPanelFriend.CheckList.Contains(m_strId))
            {
                rPanelFriend.CheckList.Add(m_strId);
            }
        }
        else
        {
            if (rPanelFriend.CheckList.Contains(m_strId))
            {
                rPanelFriend.CheckList.Remove(m_strId);
            }
        }
    }
}
