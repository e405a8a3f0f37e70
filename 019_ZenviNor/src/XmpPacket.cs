/*
 * Holds an XMP packet's text and leaves building the ReportDocument to subclasses through
 * CreateModel, which GetConfiguration calls. The byte constructor decodes UTF-8 and keeps
 * throwOnError true. The text constructor first checks the text as XML, and its strict flag
 * controls both that check and whether GetConfiguration rethrows.
 */
using System;
using System.Text;
using System.Xml;
using ZenviNor.CadExceptions;
internal abstract class XmpPacket : StoreBase, IConfigSource
{
    protected readonly byte[] data;

    protected readonly string text;

    protected readonly Encoding encoding = Encoding.UTF8;

    protected bool isEnabled = true;

    protected bool throwOnError = true;

    protected abstract ReportDocument CreateModel();

    /// <summary>
    /// Null bytes raise ArgumentNullException and an empty array raises
    /// ArgumentOutOfRangeException. Otherwise the whole array is decoded into text.
    /// </summary>
    protected XmpPacket(byte[] packetData)
    {
        if (packetData == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923407921));
        }
        if (packetData.Length == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923407916));
        }
        data = packetData;
        text = encoding.GetString(packetData, 0, packetData.Length);
    }

    protected XmpPacket(string packetText, bool strict)
    {
        throwOnError = strict;
        if (string.IsNullOrEmpty(packetText))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923407911), ResourceStrings2.GetString(-923407954));
        }
        // The XmlDocument is parsed only as a check and is then discarded. With XmlResolver set to
        // null, no external resources are resolved while loading. Malformed XML throws
        // XmpException only in strict mode; otherwise the text is kept as given.
        try
        {
            new XmlDocument
            {
                XmlResolver = null
            }.LoadXml(packetText);
        }
        catch (XmlException)
        {
            if (strict)
            {
                throw new XmpException(string.Format(ResourceStrings2.GetString(-923407985), packetText));
            }
        }
        text = packetText;
    }

    public string GetText()
    {
        return text;
    }

    public bool IsEnabled()
    {
        return isEnabled;
    }

    public void SetEnabled(bool enabled)
    {
        isEnabled = enabled;
    }

    /// <summary>
    /// When throwOnError is false, any exception from CreateModel is swallowed and null is
    /// returned, so callers must handle null.
    /// </summary>
    public ReportDocument GetConfiguration()
    {
        ReportDocument result = null;
        try
        {
            result = CreateModel();
        }
        catch (Exception)
        {
            if (throwOnError)
            {
                throw;
            }
        }
        return result;
    }
}
