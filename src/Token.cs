/*
 * Loads token packs priced in minerals, each with a Cost and a Count, into a dictionary keyed by
 * Tid for ItemToken.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml.Serialization;

#region TokenRecord
[System.Serializable]
[XmlTypeAttribute("TokenRecord")]
public class TokenRecord : RecordBase
{
    [XmlElementAttribute]
    public int Cost;
    [XmlElementAttribute]
    public int Count;
}
#endregion

#region TokenTable
public class TokenTable
{
    public Dictionary<int, TokenRecord> m_rTokenDict =
        new Dictionary<int, TokenRecord>();

    public bool LoadFromXML(string strName)
    {
        List<TokenRecord> rList = GenericSerializer.Open<List<TokenRecord>>(strName);
        foreach (TokenRecord rRecord in rList)
        {
            // A repeated Tid makes Add throw during loading.
            m_rTokenDict.Add(rRecord.Tid, rRecord);
        }
        return true;
    }
}
#endregion
