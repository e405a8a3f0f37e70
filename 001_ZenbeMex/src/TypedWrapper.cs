/*
 * Wraps a NodeBase2 with an integer tag. Wrap returns an existing wrapper unchanged, or tries to
 * convert the node to a tagged source and parse its content. The tagged source's row count
 * supplies both the parser choice and the tag. ToEncoder hands a false flag, the tag and the inner
 * value to CurveFactory. ToString picks its label by whether the tag is 0.
 */
using System;
using System.Text;

internal sealed class TypedWrapper : NodeBase2, Asn1Tagged
{
    private readonly int tagNumber;
    private readonly NodeBase2 inner;
    /// <summary>
    /// The one-argument form always uses tag 0.
    /// </summary>
    public TypedWrapper(DataBlock2 block) : this(0, block)
    {
    }

    public TypedWrapper(int tag, NodeBase2 value)
    {
        tagNumber = tag;
        inner = value;
    }

    public static TypedWrapper Wrap(NodeBase2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077950086));
        }
        // An existing wrapper is returned as is, not copied.
        if (node is TypedWrapper result)
        {
            return result;
        }
        SourceStream tagged = SourceStream.AsTagged(node);
        if (tagged != null)
        {
            NodeBase2 content = ParseTagged(tagged);
            if (content != null)
            {
                return new TypedWrapper(tagged.GetRowCount(), content);
            }
        }
        return null;
    }

    private static NodeBase2 ParseTagged(SourceStream tagged)
    {
        // Only default flags with a row count of 0 or 1 yield content. Any other input makes Wrap
        // return null without throwing.
        if (tagged.HasDefaultFlags())
        {
            switch (tagged.GetRowCount())
            {
                case 0:
                    return DataBlock2.GetInstance(tagged, false);
                case 1:
                    return Asn1Collection.GetInstance(tagged, false);
            }
        }
        return null;
    }

    /// <summary>
    /// Mode and Kind both return the same tag number.
    /// </summary>
    public int Mode()
    {
        return tagNumber;
    }

    public NodeBase2 GetInner()
    {
        return inner;
    }

    public int Kind()
    {
        return tagNumber;
    }

    public override AsnObject ToEncoder()
    {
        return new CurveFactory(false, tagNumber, inner);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2077950089));
        stringBuilder.AppendLine();
        // Tag 0 uses one label and every nonzero tag uses the other.
        if (tagNumber == 0)
        {
            AppendEntry(stringBuilder, StringTable2.Lookup(-2077950064), inner.ToString());
        }
        else
        {
            AppendEntry(stringBuilder, StringTable2.Lookup(-2077950079), inner.ToString());
        }
        stringBuilder.AppendLine(StringTable2.Lookup(-2076913842));
        return stringBuilder.ToString();
    }

    private void AppendEntry(StringBuilder builder, string label, string value)
    {
        // The label line is indented once and the value line twice.
        string indent = StringTable2.Lookup(-2076683500);
        builder.Append(indent);
        builder.Append(label);
        builder.AppendLine(StringTable2.Lookup(-2076895508));
        builder.Append(indent);
        builder.Append(indent);
        builder.Append(value);
        builder.AppendLine();
    }
}
