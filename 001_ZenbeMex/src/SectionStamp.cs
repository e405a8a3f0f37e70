/// <summary>
/// Writes a dictionary containing a reserved slot whose contents are patched into the stream after
/// all output is written. EmitContent writes fixed entries and values from the settings, records
/// where the slot starts and ends and where a 15-character length field sits, and writes an array
/// of 0, slotStart, slotEnd and that field. Afterwards WriteLength fills the length field,
/// StripSlot returns the output without the slot, and WriteData writes the text form of the data
/// into the slot. All three depend on offsets EmitContent records, so they must run after it.
/// </summary>
internal sealed class SectionStamp : BlockWriter
{
    private readonly int capacity;
    private readonly garvira settings;
    private long dataOffset;
    private long slotStart;
    private long contentsEnd;
    private long slotEnd;
    private long lengthOffset;

    public SectionStamp(ElementContext context, garvira settings) : base(context)
    {
        this.settings = settings;
        // Capacity depends on the settings' ehfy value and on whether ehgd is present.
        this.capacity = FontSelector.GetBufferSize(settings.ehfy(), settings.ehgd() != null);
    }

    protected override void EmitContent(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076954726));
        writer.WriteStringEntry(StringTable2.Lookup(-2076965417), StringTable2.Lookup(-2076715669));
        writer.WriteStringEntry(StringTable2.Lookup(-2076715618), StringTable2.Lookup(-2076715635));
        writer.cnqk(StringTable2.Lookup(-2076715606), this.settings.ehfy().eive(CertificateChain2.ehdr));
        writer.cnqk(StringTable2.Lookup(-2076715610), this.settings.ehfy().eive(CertificateChain2.ehev));
        writer.cnqk(StringTable2.Lookup(-2076715573), this.settings.ehga());
        writer.cnqk(StringTable2.Lookup(-2076715525), this.settings.ehfz());
        // The date entry is written only when the host's ehgd() is null.
        if (this.GetSource().GetHost().azgz().ehgd() == null)
        {
            writer.WriteDateEntry(StringTable2.Lookup(-2076716838), this.settings.ehgb());
        }
        // The nested dictionaries are written only when the theme set's coex string is valid.
        if (StringHelper.IsValid(this.GetSource().GetThemeSet().coex()))
        {
            writer.cnqf(StringTable2.Lookup(-2076715531));
            writer.BeginDictionary();
            writer.cnqf(StringTable2.Lookup(-2076716005));
            writer.BeginDictionary();
            writer.cnqi(StringTable2.Lookup(-2076715606), this.GetSource().GetThemeSet().coex());
            writer.EndDictionary();
            writer.EndDictionary();
        }
        writer.cnqf(StringTable2.Lookup(-2076952667));
        // Offsets come from the writer's position, so they are absolute positions in the output
        // stream.
        this.slotStart = writer.fkat;
        // Data and contents bounds sit one byte inside each end of the slot.
        this.dataOffset = this.slotStart + 1L;
        // The slot gets room for twice the capacity in characters.
        writer.cnqf('0', this.GetSlotLength());
        this.slotEnd = writer.fkat;
        this.contentsEnd = this.slotEnd - 1L;
        writer.cnqf(StringTable2.Lookup(-2076716016));
        writer.BeginArray();
        writer.WriteInt(0);
        writer.WriteSpace();
        // The array lists two byte ranges, slotStart bytes from offset 0 and the tail from
        // slotEnd, which are the same bytes StripSlot keeps.
        writer.WriteLong(this.slotStart);
        writer.WriteSpace();
        writer.WriteLong(this.slotEnd);
        writer.WriteSpace();
        this.lengthOffset = writer.fkat;
        // Reserves 15 characters for WriteLength to overwrite once the total length is known.
        writer.cnqh(15);
        writer.EndArray();
        writer.EndDictionary();
    }

    public void WriteLength(System.IO.Stream stream, long length)
    {
        // length - contentsEnd - 1 equals length - slotEnd, the tail size: total 50000 with
        // slotEnd 20000 writes 30000.
        System.String text = NumberFormatter3.dxgm(length - this.contentsEnd - 1L);
        if (text.Length > 15)
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076716025));
        }
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
        // Overwrites in place, so the stream must be seekable and already hold the reserved field.
        stream.Position = this.lengthOffset;
        stream.Write(bytes, 0, bytes.Length);
    }

    public System.IO.Stream StripSlot(System.IO.Stream stream, long length)
    {
        // Head covers bytes 0 to slotStart and tail covers slotEnd to length, so the slot itself
        // is dropped.
        byte[] head = new byte[(int)this.slotStart];
        byte[] tail = new byte[(int)(length - this.slotEnd)];
        stream.Position = 0L;
        StreamUtil.ReadExactly(stream, head, 0, head.Length);
        stream.Position = this.slotEnd;
        StreamUtil.ReadExactly(stream, tail, 0, tail.Length);
        byte[] result = new byte[head.Length + tail.Length];
        head.CopyTo(result, 0);
        tail.CopyTo(result, head.Length);
        return new System.IO.MemoryStream(result);
    }

    public void WriteData(System.IO.Stream stream, byte[] data)
    {
        // The slot holds capacity times two characters, so data longer than capacity is rejected
        // with the same message as an oversized length.
        if (data.Length > GetCapacity())
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076716025));
        }
        System.String text = StringHelper.brpr(data);
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
        // Writing starts one byte after slotStart.
        stream.Position = this.dataOffset;
        stream.Write(bytes, 0, bytes.Length);
    }

    public int GetCapacity()
    {
        return this.capacity;
    }

    private int GetSlotLength()
    {
        return this.GetCapacity() * 2;
    }
}
