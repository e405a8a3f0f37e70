/*
 * Writes framed values to a stream: a header of byte pairs built from a value type, then the
 * payload, then zero bytes whose count matches the header. WriteValue hands the value to
 * UndefinedMarker on the base stream, and WriteTerminator emits the footer.
 */
using System.IO;

internal class PacketWriter3 : PacketWriterBase 
{
    private bool useExtendedHeader;
    private bool hyperLink;
    private int valueType;

    public PacketWriter3(Stream s, int vt, bool hyperLink)
        : base(s)
    {
        useExtendedHeader = true;
        this.hyperLink = hyperLink;
        valueType = vt;
    }

    /// <summary>
    /// Writes a value to the stream.
    /// </summary>
    /// <param name="c"></param>
    public override void WriteValue(SerializableBase c)
    {
        UndefinedMarker r = new UndefinedMarker(this.GetBaseStream());
        r.Write(c);
    }

    /// <summary>
    /// Gets the output stream.
    /// </summary>
    /// <returns></returns>
    public override Stream GetOutputStream()
    {
        return this.GetBaseStream();
    }

    /// <summary>
    /// Writes the terminator.
    /// </summary>
    public override void WriteTerminator()
    {
        WriteFooter();
    }

    /// <summary>
    /// Each header byte goes out as a pair: the low byte of a, followed by 128.
    /// </summary>
    private void WriteFlaggedByte(int a)
    {
        this.GetBaseStream().WriteByte((byte)a);
        this.GetBaseStream().WriteByte((byte)128);
    }


    protected void WriteHeader(int _b)
    {
        if (useExtendedHeader)
        {
            // Bit 0x80 is always set on the type byte; for valueType 3 with hyperLink set, the
            // output is 0xA3 0x80 and then _b 0x80, otherwise only bit 32 is taken from _b.
            int b = valueType | 0x80;
            if (hyperLink)
            {
                WriteFlaggedByte(b | 32); WriteFlaggedByte(_b);
            }
            else if ((_b & 32) != 0)
            {
                WriteFlaggedByte(b | 32);
            }
            else WriteFlaggedByte(b);
        }
        else WriteFlaggedByte(_b);
    }


    protected void CopyStreamTo(Stream jpl)
    {
        StreamHelpers.CopyStream(jpl, this.GetBaseStream());
    }


    protected void WriteFooter()
    {
        // Two zero bytes end every value, and two more follow when the extended hyperlink header
        // was used, matching its extra pair.
        this.GetBaseStream().WriteByte((byte)0);
        this.GetBaseStream().WriteByte((byte)0);
        if (useExtendedHeader)
        {
            if (hyperLink == true)
            {
                this.GetBaseStream().WriteByte((byte)0);
                this.GetBaseStream().WriteByte((byte)0);
            }
        }
    }
}
