/*
 * Wraps PlayerPrefs so that keys and values both pass through the Encrypt and Decrypt string
 * extensions. These use a key built at Init from the MD5 hash of the device's unique identifier.
 * Every value is stored as a string, and the typed getters parse it back or return the default
 * when the transformed key is absent.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class EncryptPrefs : Singleton<EncryptPrefs>
{
    private byte[] m_rPublicKey;
    public EncryptPrefs() {}
    public override void Init()
    {
        // Init must run before any other call; the key is null until then.
        m_rPublicKey = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
    }

    public bool HasKey(string strKey)
    {
        strKey = strKey.Encrypt(m_rPublicKey);
        return PlayerPrefs.HasKey(strKey);
    }

    public void SetInt(string strKey, int iValue)
    {
        PlayerPrefs.SetString(strKey.Encrypt(m_rPublicKey), iValue.ToString().Encrypt(m_rPublicKey));
    }

    public void SetFloat(string strKey, float fValue)
    {
        PlayerPrefs.SetString(strKey.Encrypt(m_rPublicKey), fValue.ToString().Encrypt(m_rPublicKey));
    }

    public void SetString(string strKey, string strValue)
    {
        PlayerPrefs.SetString(strKey.Encrypt(m_rPublicKey), strValue.Encrypt(m_rPublicKey));
    }

    public int GetInt(string strKey, int iDefaultValue = 0)
    {
        strKey = strKey.Encrypt(m_rPublicKey);
        // The key is checked first, so a missing entry never reaches the parse. A stored value
        // that does not decrypt to an integer throws from int.Parse.
        return PlayerPrefs.HasKey(strKey) ? int.Parse(PlayerPrefs.GetString(strKey).Decrypt(m_rPublicKey)) : iDefaultValue;
    }

    public float GetFloat(string strKey, float fDefaultValue = 0.0f)
    {
        strKey = strKey.Encrypt(m_rPublicKey);
        return PlayerPrefs.HasKey(strKey) ? float.Parse(PlayerPrefs.GetString(strKey).Decrypt(m_rPublicKey)) : fDefaultValue;
    }

    public string GetString(string strKey, string strDefaultValue = "")
    {
        strKey = strKey.Encrypt(m_rPublicKey);
        return PlayerPrefs.HasKey(strKey) ? PlayerPrefs.GetString(strKey).Decrypt(m_rPublicKey) : strDefaultValue;
    }
}
