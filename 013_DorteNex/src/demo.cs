/*
 * Turns an XML string into an object of a given type with XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

public class demo
{
    /// <summary>
    /// Any exception is discarded and null is returned, so callers must check for null.
    /// </summary>
    public object ObjectToXML(string xml, Type objectType)
    {
        StringReader strReader = null;
        XmlSerializer serializer = null;
        XmlTextReader xmlReader = null;
        Object obj = null;
        try
        {
            strReader = new StringReader(xml);
            serializer = new XmlSerializer(objectType);
            xmlReader = new XmlTextReader(strReader);
            // With no resolver, external entities and DTDs named in the XML are not fetched.
            xmlReader.XmlResolver = null;
            obj = serializer.Deserialize(xmlReader);
        }
        catch (Exception)
        {
        }
        finally
        {
            // The readers are closed in finally even when deserialization fails.
            if (xmlReader != null)
            {
                xmlReader.Close();
            }
            if (strReader != null)
            {
                strReader.Close();
            }
        }
        return obj;
    }
}
