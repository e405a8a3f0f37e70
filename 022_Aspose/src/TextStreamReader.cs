/*
 * XMP packet built from bytes or a string, with a field for an XmlReader.
 */
#pragma warning disable 108

internal sealed class TextStreamReader : XmpPacketBase
{
    System.Xml.XmlReader reader;

    public TextStreamReader(byte[] data) : base(data)
    {
    }

    public TextStreamReader(string text) : base(text)
    {
    }
}

#pragma warning restore 108
