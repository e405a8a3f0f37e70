/*
 * Holds a three-part record inside a SettingsBase2 property store and writes it out as bytes: a
 * ViewSettings3 header plus two EncodedBlob parts, body and footer. One constructor rebuilds the
 * parts from nested dictionaries stored under three keys. The other builds defaults from a bounds
 * rectangle and embedded text resources, then writes each part's properties back under the same
 * keys. Both constructors end by attaching OnChanged2 to all three parts. GetBytes3 encodes the
 * parts between a prefix and a suffix, and Serialize wraps that output in start and end markers.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class CompositeRecord : SettingsBase2
{
    private ViewSettings3 header;

    private EncodedBlob body;

    private EncodedBlob footer;

    public CompositeRecord(Dictionary<string, object> properties) : base(properties)
    {
        // The header and body entries must exist and hold Dictionary<string, object> values. A
        // missing key makes the indexer throw KeyNotFoundException, and any other value type fails
        // the cast.
        SetHeader(new ViewSettings3((Dictionary<string, object>)properties[ResourceStrings2.GetString(-923778119)]));
        SetBody(new EncodedBlob((Dictionary<string, object>)properties[ResourceStrings2.GetString(-923778168)]));
        // The footer entry is optional. Without it, the footer is read from the same embedded text
        // resource that the bounds constructor uses.
        if (properties.ContainsKey(ResourceStrings2.GetString(-923784762)))
        {
            SetFooter(new EncodedBlob((Dictionary<string, object>)properties[ResourceStrings2.GetString(-923784762)]));
        }
        else
        {
            SetFooter(new EncodedBlob(EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923778203))));
        }

        SubscribeToChanges();
    }

    public CompositeRecord(Rectangle bounds = default)
    {
        SetHeader(new ViewSettings3(bounds));
        SetBody(new EncodedBlob(EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923778234))));
        SetFooter(new EncodedBlob(EmbeddedResources.ReadAllText(ResourceStrings2.GetString(-923778203))));
        // Stores the new parts' properties under the same three keys that the dictionary
        // constructor reads.
        SetValue(ResourceStrings2.GetString(-923778119), Header().GetProperties());
        SetValue(ResourceStrings2.GetString(-923778168), Body().GetProperties());
        SetValue(ResourceStrings2.GetString(-923784762), Footer().GetProperties());
        SubscribeToChanges();
    }

    public ViewSettings3 Header()
    {
        return header;
    }

    private void SetHeader(ViewSettings3 value)
    {
        header = value;
    }

    public EncodedBlob Body()
    {
        return body;
    }

    internal void SetBody(EncodedBlob value)
    {
        body = value;
    }

    public EncodedBlob Footer()
    {
        return footer;
    }

    private void SetFooter(EncodedBlob value)
    {
        footer = value;
    }

    /// <summary>
    /// Output layout is prefix, header entry, body entry, footer entry, suffix, and each Array.Copy
    /// offset is the running sum of the lengths before it. The header is encoded from its property
    /// dictionary, while body and footer encode themselves; all three are one level deeper than
    /// depth.
    /// </summary>
    public override byte[] GetBytes3(int depth)
    {
        byte[] prefix = PdfValueEncoder.ToAsciiBytes(ResourceStrings2.GetString(-923784026));
        byte[] headerBytes, result, bodyBytes, footerBytes;
        byte[] suffix = PdfValueEncoder.ToAsciiBytes(ResourceStrings2.GetString(-923439801));
        headerBytes = PdfValueEncoder.EncodeEntry(ResourceStrings2.GetString(-923778119), PdfValueEncoder.EncodeValue(Header().GetProperties(), depth + 1), 0);
        bodyBytes = PdfValueEncoder.EncodeEntry(ResourceStrings2.GetString(-923778168), Body().GetBytes3(depth + 1), 0);
        footerBytes = PdfValueEncoder.EncodeEntry(ResourceStrings2.GetString(-923784762), Footer().GetBytes3(depth + 1), 0);
        result = new byte[headerBytes.Length + bodyBytes.Length + footerBytes.Length + prefix.Length + suffix.Length];
        Array.Copy(prefix, 0, result, 0, prefix.Length);
        Array.Copy(headerBytes, 0, result, prefix.Length, headerBytes.Length);
        Array.Copy(bodyBytes, 0, result, prefix.Length + headerBytes.Length, bodyBytes.Length);
        Array.Copy(footerBytes, 0, result, prefix.Length + headerBytes.Length + bodyBytes.Length, footerBytes.Length);
        Array.Copy(suffix, 0, result, prefix.Length + headerBytes.Length + bodyBytes.Length + footerBytes.Length, suffix.Length);
        return result;
    }

    /// <summary>
    /// Calls GetBytes3 with depth 0 and surrounds its output with the start and end strings as
    /// ASCII bytes.
    /// </summary>
    public byte[] Serialize()
    {
        List<byte> bytes = new List<byte>();
        byte[] start = PdfValueEncoder.ToAsciiBytes(ResourceStrings2.GetString(-923292826));
        byte[] content = GetBytes3(0);
        byte[] end = PdfValueEncoder.ToAsciiBytes(ResourceStrings2.GetString(-923330412));
        bytes.AddRange(start);
        bytes.AddRange(content);
        bytes.AddRange(end);
        return bytes.ToArray();
    }

    /// <summary>
    /// Reads the parts through their getters, so it must run after all three setters have been
    /// called.
    /// </summary>
    private void SubscribeToChanges()
    {
        Header().AddHandler(new EventHandler(OnChanged2));
        Body().AddHandler(new EventHandler(OnChanged2));
        Footer().AddHandler(new EventHandler(OnChanged2));
    }
}
