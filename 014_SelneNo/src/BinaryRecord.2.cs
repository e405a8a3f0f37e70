/*
 * Base for records written as one big-endian block: a 4-byte signature, 2-byte flags, a
 * length-prefixed label padded to an even size, a 4-byte data length, then subclass data padded to
 * an even size. GetSize predicts the byte count that Write produces, so the two must change
 * together. Subclasses supply the data through GetDataLength and WriteData. They can also override
 * OnBeforeWrite and the two type callbacks, and SetRecordType chooses which callback runs.
 */
using SelneNo;

[Configuration(FormatKind.OptIn)]
[Label]
internal abstract partial class BinaryRecord
{
    [Serialized]
    private string label;

    /// <summary>
    /// Default signature, which Write emits first; SetSignature replaces it for a single record.
    /// </summary>
    [Serialized]
    private int signature = 943868237;

    [Serialized]
    private short flags;

    private LayerData owner;

    [Serialized]
    private RecordKind recordType;

    [DefaultConstructor]
    protected BinaryRecord() {}

    /// <summary>
    /// Adds the label block and the even-padded data to a fixed 10-byte header (4 signature + 2
    /// flags + 4 data length); it does not call OnBeforeWrite.
    /// </summary>
    public int GetSize()
    {
        int a = 2;
        if (label != null)
        {
            int c = EncodingHelper.GetEncodingByName(StringTable.GetString(1522677839)).GetByteCount(label);
            if (c > 255)
            {
                c = 255;
            }

            // One count byte plus c label bytes, plus a pad byte when 1 + c is odd. Example: c = 4
            // gives 4 + 1 + 1 = 6, and c = 5 gives 5 + 0 + 1 = 6; an empty label gives 2, matching
            // the two zero bytes Write emits.
            a = c + ((c + 1) % 2) + 1;
        }

        int b = GetDataLength(); // data size

        if (b % 2 != 0)
        {
            b++;
        }

        // Example: a 4-byte label and 7 data bytes give 10 + 6 + 8 = 24.
        return 10 + a + b;
    }

    public int GetSignature()
    {
        return signature;
    }

    protected abstract void WriteData(StreamContainer a);

    internal RecordKind GetRecordType()
    {
        return recordType;
    }

    internal void SetSignature(int a)
    {
        signature = a;
    }

    public short GetFlags()
    {
        return flags;
    }

    public void SetFlags(short a)
    {
        flags = a;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string a)
    {
        label = a;
    }

    public abstract int GetDataLength();
    public abstract int GetFixedLength();

    /// <summary>
    /// Custom runs OnTypeChanged and every other kind runs OnTypeReset, in both cases after the
    /// field has been stored.
    /// </summary>
    internal void SetRecordType(RecordKind a)
    {
        recordType = a;
        if (a == RecordKind.Custom)
        {
            OnTypeChanged();
        }
        else
        {
            OnTypeReset();
        }
    }

    [Serialized]
    internal LayerData Owner
    {
        get
        {
            return owner;
        }

        set
        {
            owner = value;
        }
    }

    public void Write(StreamContainer a)
    {
        // Runs before any byte is written, so a subclass can settle its label and data first.
        OnBeforeWrite();

        // Write out the signature.
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(GetSignature()));

        // Write out the flags.
        a.Write(BigEndianConverter.GetBytesBigEndianInt16(flags));

        if (string.IsNullOrEmpty(label))
        {
            // No label
            a.Write(new byte[2]);
        }
        else
        {
            byte[] b = EncodingHelper.GetEncodingByName(StringTable.GetString(1522677839)).GetBytes(label);
            int c = b.Length;

            // The count is a single byte, so longer labels are truncated to 255 bytes, which
            // GetSize also reflects.
            if (c > 255)
            {
                c = 255; // cut off string..
            }

            a.WriteByte((byte)c);
            a.Write(b, 0, c);
            if (((c + 1) % 2) != 0)
            {
                // keep 16-bit alignment
                a.WriteByte(0);
            }
        }

        // Write out data length
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(GetDataLength()));

        // Write out data
        WriteData(a);

        // The length field holds the unpadded value; only this trailing zero makes the block even,
        // which is what GetSize counts.
        if ((GetDataLength() % 2) != 0)
        {
            a.WriteByte(0); // keep 16-bit alignment
        }
    }

    public virtual void OnBeforeWrite() {}

    protected virtual void OnTypeChanged() {}

    protected virtual void OnTypeReset() {}
}
