/*
 * Static helpers for finding child transforms by name, looking up English localized text, and
 * turning strings into Base64 TripleDES ciphertext and back.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public static class ScriptHelper
{
    /// <summary>
    /// Searches the object and its active children in hierarchy order, returning the first
    /// transform whose name matches exactly, or null.
    /// </summary>
    public static Transform GetTransformByName(GameObject rObject, string strName)
    {
        Transform[] rTransforms = rObject.GetComponentsInChildren<Transform>();

        foreach (Transform rTransform in rTransforms)
        {
            if (string.Equals(rTransform.name, strName))
            {
                return rTransform;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the English column of the localization table row at index iId.
    /// </summary>
    public static string GetLocalizeById(int iId)
    {
        return Singleton<TableSystem>.Ref.LocalizeTable[iId].En;
    }

    /// <summary>
    /// The UTF-8 bytes are encrypted in ECB mode, which uses no IV, with the default padding, and
    /// the result is Base64 encoded. The key must be a valid 16- or 24-byte TripleDES key, or the
    /// Key setter throws.
    /// </summary>
    public static string Encrypt(this string strValue, byte[] rPublicKey)
    {
        byte[] rBytes = Encoding.UTF8.GetBytes(strValue);

        TripleDES rTripleDES = new TripleDESCryptoServiceProvider();
        rTripleDES.Key = rPublicKey;
        rTripleDES.Mode = CipherMode.ECB;

        ICryptoTransform rTransform = rTripleDES.CreateEncryptor();
        byte[] rResult = rTransform.TransformFinalBlock(rBytes, 0, rBytes.Length);
        string strEncrypt = System.Convert.ToBase64String(rResult);

        return strEncrypt;
    }

    /// <summary>
    /// Reverses Encrypt and needs the same key; input that is not Base64, or that was made with
    /// another key, throws.
    /// </summary>
    public static string Decrypt(this string strValue, byte[] rPublicKey)
    {
        byte[] rBytes = System.Convert.FromBase64String(strValue);

        TripleDES rTripleDES = new TripleDESCryptoServiceProvider();
        rTripleDES.Key = rPublicKey;
        rTripleDES.Mode = CipherMode.ECB;

        ICryptoTransform rTransform = rTripleDES.CreateDecryptor();
        byte[] rResult = rTransform.TransformFinalBlock(rBytes, 0, rBytes.Length);
        string strDecrypt = Encoding.UTF8.GetString(rResult);

        return strDecrypt;
    }
}
