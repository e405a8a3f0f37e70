/*
 * Holds three OptionalTag values, of which only the first is required. Instances are built
 * directly, taken from an arbitrary object or read from a SourceStream. Serialize writes them back
 * out as a three-item collection.
 */
using System;

internal sealed partial class ColorTriple : NodeBase2
{
    private readonly OptionalTag m_type;
    private readonly OptionalTag m_bytes;
    private readonly OptionalTag m_text;

    public ColorTriple(OptionalTag type, OptionalTag bytes, OptionalTag text)
    {
        // Only the type may not be null; bytes and text can be null.
        m_type = type ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926677));
        m_bytes = bytes;
        m_text = text;
    }

    public static ColorTriple FromObject(object obj)
    {
        if (obj == null)
            return null;
        // An object that is already a ColorTriple is returned as it is, and anything else goes
        // through ArgumentList.amml.
        ColorTriple triple = obj as ColorTriple;
        if (triple != null)
            return triple;
        return new ColorTriple(ArgumentList.amml(obj));
    }

    public static ColorTriple FromSource(SourceStream obj, bool explicitTag)
    {
        return new ColorTriple(ArgumentList.amml(obj, explicitTag));
    }

    /// <summary>
    /// This differs from FromSource only in using ammm rather than amml to read the stream.
    /// </summary>
    public static ColorTriple FromSourceRaw(SourceStream obj, bool explicitTag)
    {
        return new ColorTriple(ArgumentList.ammm(obj, explicitTag));
    }

    public OptionalTag Primary()
    {
        return m_type;
    }

    public OptionalTag Secondary()
    {
        return m_bytes;
    }

    public OptionalTag Tertiary()
    {
        return m_text;
    }

    public override AsnObject Serialize()
    {
        ItemList5 vector = new ItemList5(3);
        vector.eivr(m_type);
        // The second and third values are added with true and the numbers 0 and 1, while the first
        // is added without them.
        vector.eivr(true, 0, m_bytes);
        vector.eivr(true, 1, m_text);
        return new ValueCollection2(vector);
    }
}
