/*
 * Parses XML text into an XmlDocument through the serializer pipeline. The overloads fill a
 * RenderOptions4 from text and a flag, then hand it to ParseXmlWithSettings.
 */
using System;
using System.IO;
using System.Xml;

internal static class XmlLoader
{
    /// <summary>
    /// A null value is rejected. The string is read through a TextReaderAdapter, which is disposed
    /// even when deserialization throws.
    /// </summary>
    internal static object DeserializeObject(string value, Type type, SerializationOptions settings, SerializerBase2 serializer)
    {
        ArgumentGuard.ThrowIfNull(value, "value");
        SerializerOptions options = SerializerOptions.FromSettings(settings, serializer);
        TextReaderAdapter reader = new TextReaderAdapter(new StringReader(value));
        object result;
        try
        {
            result = options.Deserialize((JsonWriterBase)reader, type);
        }
        finally
        {
            ((IDisposable)reader).Dispose();
        }
        return result;
    }

    internal static System.Xml.XmlDocument ParseXml(string value)
    {
        return ParseXmlWithSettings(value, new RenderOptions4());
    }

    /// <summary>
    /// Same as ParseXmlWithFlag with the flag set to false.
    /// </summary>
    internal static System.Xml.XmlDocument ParseXmlWithBase(string value, string text)
    {
        return ParseXmlWithFlag(value, text, false);
    }

    internal static System.Xml.XmlDocument ParseXmlWithFlag(string value, string text, bool enabled)
    {
        RenderOptions4 settings = new RenderOptions4();
        settings.SetText(text);
        settings.SetEnabled(enabled);
        return ParseXmlWithSettings(value, settings);
    }

    internal static System.Xml.XmlDocument ParseXmlWithSettings(string value, RenderOptions4 settings)
    {
        // The same settings object configures the serializer and is passed again as the
        // serialization options.
        XmlSettingsSerializer serializer = new XmlSettingsSerializer(settings);
        return (System.Xml.XmlDocument)DeserializeObject(value, typeof(System.Xml.XmlDocument), (SerializationOptions)settings, (SerializerBase2)serializer);
    }
}
