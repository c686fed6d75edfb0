/*
 * Holds friend reward rows read from XML and indexes them by Tid in FriendTable.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region FriendRecord
[System.Serializable]
[XmlTypeAttribute("FriendRecord")]
public class FriendRecord : RecordBase
{
    [XmlElementAttribute]
    public int Friend;
    [XmlElementAttribute]
    public int Reward;
}
#endregion

#region FriendTable
public class FriendTable
{
    public Dictionary<int, FriendRecord> m_rFriendDict =
        new Dictionary<int, FriendRecord>();

    public bool LoadFromXML(string strName)
    {
        List<FriendRecord> rList = GenericSerializer.Open<List<FriendRecord>>(strName);
        // A null list from the serializer makes the load return false with nothing added.
        // Otherwise a repeated Tid makes Add throw.
        if (rList == null) return false;
        foreach (FriendRecord rRecord in rList)
        {
            m_rFriendDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
