/*
 * Helpers around XmlSerializer that turn objects into and out of XML strings, write them through
 * an XmlWriter, and save them to or load them from files. The string overloads return default for
 * null or empty input and close their string writer or reader in finally blocks. Open looks for a
 * file on disk first and falls back to a TextAsset in Resources, so one call can load saved data
 * or data shipped in Resources.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;

public class GenericSerializer
{
    public GenericSerializer() { }

    /// <summary>
    /// Builds a new XmlSerializer on each call and returns the text written to a StringWriter.
    /// Exceptions are rethrown after the writer is closed.
    /// </summary>
    public static string Serialize<T>(T obj)
    {
        XmlSerializer xs = null;
        StringWriter sw = null;
        try
        {
            xs = new XmlSerializer(typeof(T));
            sw = new StringWriter();
            xs.Serialize(sw, obj);
            sw.Flush();
            return sw.ToString();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sw != null)
            {
                sw.Close();
                sw.Dispose();
            }
        }
    }

    public static string Serialize<T>(T obj, Type[] extraTypes)
    {
        XmlSerializer xs = null;
        StringWriter sw = null;
        try
        {
            xs = new XmlSerializer(typeof(T), extraTypes);
            sw = new StringWriter();
            xs.Serialize(sw, obj);
            sw.Flush();
            return sw.ToString();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sw != null)
            {
                sw.Close();
                sw.Dispose();
            }
        }
    }

    /// <summary>
    /// Writes into a writer owned by the caller and leaves it open.
    /// </summary>
    public static void Serialize<T>(T obj, XmlWriter writer)
    {
        XmlSerializer xs = new XmlSerializer(typeof(T));
        xs.Serialize(writer, obj);
    }

    public static void Serialize<T>(T obj, XmlWriter writer, Type[] extraTypes)
    {
        XmlSerializer xs = new XmlSerializer(typeof(T), extraTypes);
        xs.Serialize(writer, obj);
    }

    /// <summary>
    /// Expects the document's root element to be named "Table" whatever T is called; the extraTypes
    /// overload below uses the default root name for T instead.
    /// </summary>
    public static T Deserialize<T>(XmlReader reader)
    {
        XmlSerializer xs = new XmlSerializer(typeof(T), new XmlRootAttribute("Table"));
        return (T)xs.Deserialize(reader);
    }

    public static T Deserialize<T>(XmlReader reader, Type[] extraTypes)
    {
        XmlSerializer xs = new XmlSerializer(typeof(T), extraTypes);
        return (T)xs.Deserialize(reader);
    }

    public static T Deserialize<T>(string XML)
    {
        // A null or empty string gives default(T), which is null for reference types, without
        // creating a serializer.
        if (XML == null || XML == string.Empty) return default(T);

        XmlSerializer xs = null;
        StringReader sr = null;
        try
        {
            xs = new XmlSerializer(typeof(T));
            sr = new StringReader(XML);
            return (T)xs.Deserialize(sr);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
                sr.Dispose();
            }
        }
    }

    public static T Deserialize<T>(string XML, Type[] extraTypes)
    {
        if (XML == null || XML == string.Empty) return default(T);

        XmlSerializer xs = null;
        StringReader sr = null;
        try
        {
            xs = new XmlSerializer(typeof(T), extraTypes);
            sr = new StringReader(XML);
            return (T)xs.Deserialize(sr);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
                sr.Dispose();
            }
        }
    }

    public static void SaveAs<T>(T Obj, string FileName, Encoding encoding, Type[] extraTypes)
    {
        // Any existing file is removed and the target directory created first, so saving into a
        // new folder works.
        if (File.Exists(FileName)) File.Delete(FileName);

        DirectoryInfo Dir = new DirectoryInfo(Path.GetDirectoryName(Path.GetFullPath(FileName)));
        if (!Dir.Exists) Dir.Create();

        XmlDocument Doc = new XmlDocument();
        XmlWriterSettings Settings = new XmlWriterSettings();
        Settings.Indent = true;
        Settings.Encoding = encoding;
        // CloseOutput makes disposing the writer also close the file stream it opened.
        Settings.CloseOutput = true;
        Settings.CheckCharacters = false;

        using (XmlWriter writer = XmlWriter.Create(FileName, Settings))
        {
            // A null extraTypes selects the plain serializer overload.
            if (extraTypes != null)
            {
                Serialize(Obj, writer, extraTypes);
            }
            else
            {
                Serialize(Obj, writer);
            }

            writer.Flush();
            Doc.Save(writer);
        }
    }

    public static void SaveAs<T>(T Obj, string FileName, Type[] extraTypes)
    {
        SaveAs<T>(Obj, FileName, Encoding.UTF8, extraTypes);
    }

    public static void SaveAs<T>(T Obj, string FileName, Encoding encoding)
    {
        SaveAs(Obj, FileName, encoding, null);
    }

    public static void SaveAs<T>(T Obj, string FileName)
    {
        SaveAs<T>(Obj, FileName, Encoding.UTF8);
    }

    /// <summary>
    /// Returns default(T) when neither a file nor a Resources TextAsset exists, or when the data is
    /// empty.
    /// </summary>
    public static T Open<T>(string FileName, Type[] extraTypes)
    {
        T Ret;
        Ret = default(T);

        Stream stream = null;

        if (File.Exists(FileName))
        {
            stream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
        }
        else
        {
            // Resources.Load takes a path relative to a Resources folder without extension, so
            // FileName serves as both a disk path and a resource name.
            TextAsset Binary = Resources.Load(FileName) as TextAsset;

            if (Binary)
            {
                stream = new MemoryStream(Binary.bytes);
            }
        }

        if (stream == null || stream.Length == 0) return Ret;

        XmlReader reader = XmlReader.Create(stream);
        if (reader == null) return Ret;

        reader.ReadOuterXml();

        // With no extra types this goes through the reader overload that expects a "Table" root.
        if (extraTypes != null)
        {
            Ret = Deserialize<T>(reader, extraTypes);
        }
        else
        {
            Ret = Deserialize<T>(reader);
        }

        stream.Close();
        return Ret;
    }

    public static T Open<T>(string FileName)
    {
        return Open<T>(FileName, null);
    }
}
