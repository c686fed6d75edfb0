/*
 * Joins two values through one shared static StringBuilder, which is emptied before each call.
 * Calls from different threads must not overlap.
 */
using System.Text;

public static class StringHelper
{
    static StringBuilder m_rBuilder = new StringBuilder();

    public static string Plus(string strParam1, string strParam2)
    {
        // Clearing first means earlier results are never carried into this one.
        if (m_rBuilder.Length > 0)
        {
            m_rBuilder.Remove(0, m_rBuilder.Length);
        }

        m_rBuilder.Append(strParam1);
        m_rBuilder.Append(strParam2);
        return m_rBuilder.ToString();
    }

    public static string Plus(string strParam1, char strParam2)
    {
        if (m_rBuilder.Length > 0)
        {
            m_rBuilder.Remove(0, m_rBuilder.Length);
        }
        
        m_rBuilder.Append(strParam1);
        m_rBuilder.Append(strParam2);
        return m_rBuilder.ToString();
    }
}
