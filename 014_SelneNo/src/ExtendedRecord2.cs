/*
 * Represents a PSD record made of a revision number, an enabled flag, two Unicode strings and a
 * sequence number, and serializes them in that order. GetDataLength must agree with the bytes
 * WriteData writes, and the properties are plain storage with no checks.
 */
using SelneNo;

[Configuration(FormatKind.Psd)]
[Label]
internal sealed class ExtendedRecord2 : BinaryRecord
{
    private uint revision;

    private bool isEnabled;

    private string primaryName;

    private string secondaryName;

    private uint sequenceNumber;

    [DefaultConstructor]
    public ExtendedRecord2()
        : base()
    {
        this.SetFlags(1057);
    }

    public override int GetDataLength()
    {
        // The 9 is the two four-byte big-endian integers plus the one flag byte; each string adds
        // the size PsdStrings reports for the same value it later writes, so editing WriteData
        // means editing this sum too.
        return 9 + PsdStrings.GetUnicodeStringSize(this.PrimaryName) + PsdStrings.GetUnicodeStringSize(this.SecondaryName);
    }

    public override int GetFixedLength()
    {
        return 6;
    }

    [Serialized]
    public uint Revision
    {
        get
        {
            return this.revision;
        }
        set
        {
            this.revision = value;
        }
    }

    [Serialized]
    public bool IsEnabled
    {
        get
        {
            return this.isEnabled;
        }
        set
        {
            this.isEnabled = value;
        }
    }

    [Serialized]
    public string PrimaryName
    {
        get
        {
            return this.primaryName;
        }
        set
        {
            this.primaryName = value;
        }
    }

    [Serialized]
    public string SecondaryName
    {
        get
        {
            return this.secondaryName;
        }
        set
        {
            this.secondaryName = value;
        }
    }

    [Serialized]
    public uint SequenceNumber
    {
        get
        {
            return this.sequenceNumber;
        }
        set
        {
            this.sequenceNumber = value;
        }
    }

    protected override void WriteData(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt32(this.Revision));
        // The flag takes a single byte, 1 for true and 0 for false.
        stream.WriteByte((byte)(this.IsEnabled != false ? 1 : 0));
        PsdStrings.WriteUnicodeString(stream, this.PrimaryName);
        PsdStrings.WriteUnicodeString(stream, this.SecondaryName);
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt32(this.SequenceNumber));
    }
}
