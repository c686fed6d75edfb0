/*
 * Named-value store shared through a singleton, where each Var keeps a string and parses it on
 * every typed read. Init creates four keys and Clear sets each one to "0". SetVar ignores any
 * other key, and GetVar returns null for it.
 */
using System.Collections.Generic;


public class Var
{
    #region Field
    private string m_strVal = string.Empty;
    #endregion

    #region Property
    public string Val
    {
        get
        {
            return m_strVal;
        }
        set
        {
            m_strVal = value;
        }
    }

    public int IVal
    {
        get
        {
            // Parses on every read, and int.Parse throws on text that is not an integer.
            return int.Parse(m_strVal);
        }
    }

    public float FVal
    {
        get
        {
            return float.Parse(m_strVal);
        }
    }

    public bool BVal
    {
        get
        {
            // True only for positive integers: "1" gives true, "0" or "-1" give false, and a
            // non-integer such as "0.5" throws from IVal.
            return IVal > 0;
        }
    }
    #endregion

    #region Constructor
    public Var(string strVal)
    {
        m_strVal = strVal;
    }
    #endregion
}

public class Blackboard : Singleton<Blackboard>
{
    #region Field
    private Dictionary<string, Var> m_rVarDict = new Dictionary<string, Var>();
    #endregion

    #region Method
    public override void Init()
    {
        // Must run only once per instance, because Dictionary.Add throws on a key that already
        // exists.
        m_rVarDict.Add("Condition", new Var("0"));
        m_rVarDict.Add("Chance", new Var("0"));
        m_rVarDict.Add("Hit", new Var("0"));
        m_rVarDict.Add("Hadoken", new Var("0"));
    }

    public override void Clear()
    {
        SetVar("Condition", false);
        SetVar("Chance", false);
        SetVar("Hit", false);
        SetVar("Hadoken", false);
    }

    public void SetVar(string strKey, string strVal)
    {
        if(m_rVarDict.ContainsKey(strKey) == false)
        {
            return;
        }
        m_rVarDict[strKey].Val = strVal;
    }

    public void SetVar(string strKey, bool bVal)
    {
        if (m_rVarDict.ContainsKey(strKey) == false)
        {
            return;
        }
        m_rVarDict[strKey].Val = bVal == true ? "1" : "0";
    }

    public Var GetVar(string strKey)
    {
        if (m_rVarDict.ContainsKey(strKey) == false)
        {
            return null;
        }
        return m_rVarDict[strKey];
    }
    #endregion
}
