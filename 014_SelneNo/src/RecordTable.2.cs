/*
 * Holds a version value and an array of PsdPattern records; UpsertRecord either replaces a record
 * by caption or appends a new one. ReadFields writes the signature, then each record preceded by
 * its big-endian byte size, then padding. GetFlags reports that same data size rounded by
 * Alignment.AlignUp. CreateForBitDepth builds a table whose version depends on the bit depth and
 * seeds it with one record made from CreateFromSource(null).
 */
using System;
using System.Collections.Generic;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class RecordTable : ImageHeaderBase
{
    [SerializedAttribute]
    private int version;

    private PsdPattern[] records;

    [DefaultConstructorAttribute]
    public RecordTable()
    {
        this.version = 0x50617474;
        this.Records = new PsdPattern[0];
    }

    public RecordTable(int a, PsdPattern[] b)
    {
        this.version = a;
        this.Records = b;
    }

    internal void UpsertRecord(IPictureSettings a)
    {
        if (this.Records == null)
        {
            this.Records = new PsdPattern[0];
        }
        // Trailing '\0' characters are trimmed (new char[1] holds a single NUL) and the comparison
        // ignores case, so a caption "Foo\0" matches a record whose id is "FOO".
        string caption = a.GetCaption().ToLowerInvariant().TrimEnd(new char[1]);
        bool found = false;
        for (int i = 0; i < this.Records.Length; i++)
        {
            PsdPattern record = this.Records[i];
            // Only the first match is replaced; any later records with the same id are left alone.
            if (string.Compare(caption, record.GetId(), true) == 0)
            {
                this.Records[i] = PsdPattern.CreateFromSource(a);
                found = true;
                break;
            }
        }
        if (!found)
        {
            List<PsdPattern> list = new List<PsdPattern>(this.Records);
            list.Add(PsdPattern.CreateFromSource(a));
            this.Records = list.ToArray();
        }
    }

    [SerializedAttribute]
    public PsdPattern[] Records
    {
        get
        {
            return this.records;
        }
        set
        {
            this.records = value;
        }
    }

    public override int GetSignature()
    {
        return 0x3842494D;
    }

    public override int GetVersion()
    {
        return this.version;
    }

    public override int GetFlags()
    {
        return Alignment.AlignUp(this.ComputeDataSize());
    }

    public override int GetReserved()
    {
        return 4;
    }

    public override void ReadFields(SelneNo.StreamContainer a, int b)
    {
        this.WriteSignature(a);
        long start = a.Position;
        foreach (PsdPattern record in this.Records)
        {
            // Each record is preceded by its size as four big-endian bytes, which is why
            // ComputeDataSize adds 4 per record.
            a.Write(BigEndianConverter.GetBytesBigEndianInt32(record.GetByteSize()));
            record.Write(a);
        }
        Alignment.PadToAlignment(a, start);
    }

    internal static RecordTable CreateForBitDepth(int a)
    {
        // Only depths 32 and 16 get their own versions; any other depth keeps the default version
        // that the parameterless constructor also uses.
        int recordVersion = 0x50617474;
        switch (a)
        {
        case 32:
            recordVersion = 0x50617433;
            break;
        case 16:
            recordVersion = 0x50617432;
            break;
        }
        RecordTable table = new RecordTable(recordVersion, new PsdPattern[0]);
        AppendEndRecord(table);
        return table;
    }

    internal static void AppendEndRecord(RecordTable a)
    {
        PsdPattern record = PsdPattern.CreateFromSource(null);
        List<PsdPattern> list = a.Records != null ? new List<PsdPattern>(a.Records) : new List<PsdPattern>();
        list.Add(record);
        a.Records = list.ToArray();
    }

    private int ComputeDataSize()
    {
        int size = 0;
        foreach (PsdPattern record in this.Records)
        {
            // For example, two records of 10 and 6 bytes give (4 + 10) + (4 + 6) = 24 before
            // alignment.
            size += 4 + record.GetByteSize();
        }
        return size;
    }
}
