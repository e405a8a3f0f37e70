/// <summary>
/// Internal use.
/// </summary>
internal sealed class NodeHeader
{
    private EncodedStream2 mChild;
    private string mKey;
    private string mValue;
    private int mLength;
    private string mLabel;

    /// <summary>
    /// Internal use.
    /// </summary>
    internal NodeHeader()
    {
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal NodeHeader(string key, string value)
    {
        SetKey(key);
        SetValue(value);
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal NodeHeader(DocumentSource source)
    {
        // The file name becomes the value and the format name the key; the length is the buffer's
        // length cast to int.
        SetValue(source.GetFileName());
        SetKey(source.GetFormatName());
        SetLength((int)source.GetBuffer().Length);
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void ReadFields(DocumentContext9 context)
    {
        // Attributes are matched by local name against looked-up strings. Unmatched names are
        // ignored, and a repeated attribute overwrites the earlier value.
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076438199))
            {
                SetValue(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076435227))
            {
                SetKey(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076726193))
            {
                SetLength(reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076717247))
            {
                SetLabel(reader.GetValue());
            }
        }

        // Child content is read only after all attributes have been read.
        ReadChildren(reader);
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void WriteTo(ElementWriter3 ir)
    {
        // Writes the key as Alias and the value as Tag. The length and the child are written only
        // when a child exists, so a length set without a child is not emitted.
        ir.efsg("sdtPr");
        ir.efsh("Alias", GetKey());
        ir.cmvb("Tag", GetValue());
        if (HasChild())
        {
            ir.cmva(StringTable2.Lookup(-2076294074), GetLength());
            GetChild().Write(ir);
        }

        ir.efsh("sdtPr");
    }

    private void ReadChildren(XmlReaderWrapper node)
    {
        // Walks the content under "sdtList"; only elements matching the looked-up name create a
        // child, and when several match the last one read is kept.
        while (node.bcub("sdtList"))
        {
            if (node.GetLocalName() == StringTable2.Lookup(-2076287849))
            {
                SetChild(new EncodedStream2());
                GetChild().Read(node);
            }
            else
            {
                // Every other element is skipped so the walk stays aligned.
                node.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal bool HasChild()
    {
        return GetChild() != null;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal EncodedStream2 GetChild()
    {
        return mChild;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void SetChild(EncodedStream2 value)
    {
        mChild = value;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal string GetDecodedValue()
    {
        // Both the decoded form and IsValueValid are derived from the stored value on each call;
        // nothing is cached.
        return FormatHelper3.PrependPrefix(GetValue());
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal bool IsValueValid()
    {
        return FormatHelper3.IsKnownSpecialValue(GetDecodedValue());
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal string GetKey()
    {
        return mKey;
    }

    private void SetKey(string value)
    {
        mKey = value;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal string GetValue()
    {
        return mValue;
    }

    private void SetValue(string value)
    {
        mValue = value;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal int GetLength()
    {
        return mLength;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void SetLength(int value)
    {
        mLength = value;
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal string GetLabel()
    {
        return mLabel;
    }

    private void SetLabel(string value)
    {
        mLabel = value;
    }
}
