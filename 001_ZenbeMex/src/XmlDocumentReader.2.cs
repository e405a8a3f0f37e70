/*
 * Turns XML text into an XmlDocument: every LoadXml overload builds or takes XmlConversionOptions
 * and ends in the settings overload, which wraps them in an XmlValueConverter and calls
 * Deserialize with typeof(XmlDocument). Deserialize checks the text with ArgumentGuard.Require,
 * reads it through a TextSourceReader over a StringReader, and disposes that reader in a finally
 * block even when conversion throws.
 */
using System;
using System.IO;
using System.Xml;

internal static class XmlDocumentReader
{
    internal static object Deserialize(string text, Type type, ConversionOptions options, ValueConverter6 converter)
    {
        ArgumentGuard.Require((object)text, StringTable2.Lookup(-2076847359));
        FormatSettings4 formatSettings = FormatSettings4.CreateFrom(options, converter);
        TextSourceReader reader = new TextSourceReader((TextReader)new StringReader(text));
        try
        {
            return formatSettings.Serialize((ConversionContext)reader, type);
        }
        finally
        {
            ((IDisposable)reader).Dispose();
        }
    }

    internal static XmlDocument LoadXml(string text)
    {
        return LoadXml(text, new XmlConversionOptions());
    }

    internal static XmlDocument LoadXml(string text, string baseUri)
    {
        // Defaults loadOuterXml to false before building the options.
        return LoadXml(text, baseUri, false);
    }

    internal static XmlDocument LoadXml(string text, string baseUri, bool loadOuterXml)
    {
        XmlConversionOptions options = new XmlConversionOptions();
        options.SetBaseUri(baseUri);
        options.SetLoadOuterXml(loadOuterXml);
        return LoadXml(text, options);
    }

    internal static XmlDocument LoadXml(string text, XmlConversionOptions settings)
    {
        XmlValueConverter converter = new XmlValueConverter(settings);
        return (XmlDocument)Deserialize(text, typeof(XmlDocument), settings, (ValueConverter6)converter);
    }
}
