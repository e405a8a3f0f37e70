/*
 * Reads, writes and prints a record holding a version, flags, a checksum and a list of ranges;
 * ReadContent and WriteContent use the same field order, which must stay in step.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;

internal sealed class RecordBlock : RecordBase4
{
    internal RecordBlock() : base(NodeKind4.Dgg, 0)
    {
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        // Each range's text is later appended with the same format used here for the base record
        // text.
        sb.AppendFormat(StringTable.Get(1247583601), base.ToString());
        sb.AppendFormat(StringTable.Get(1247583537), version, entries.Count, flags, checksum);
        for (int i = 0; i < entries.Count; i++)
            sb.AppendFormat(StringTable.Get(1247583601), entries[i].ToString());

        return sb.ToString();
    }

    protected override void ReadContent(BinaryReader reader)
    {
        version = reader.ReadInt32();
        // The stored count is one more than the number of ranges, so a stored 4 means 3 ranges
        // follow; a stored 0 or 1 reads none.
        int cEntries = reader.ReadInt32() - 1;
        flags = reader.ReadInt32();
        checksum = reader.ReadInt32();
        for (int i = 0; i < cEntries; i++)
        {
            entries.Add(new Range(reader));
        }
    }

    protected override void WriteContent(RecordWriter msData)
    {
        msData.WriteInt32(version);
        // Adds the one back so the written count round-trips through ReadContent.
        msData.WriteInt32(entries.Count + 1);
        msData.WriteInt32(flags);
        msData.WriteInt32(checksum);
        for (int i = 0; i < entries.Count; i++)
        {
            entries[i].Write(msData);
        }
    }

    internal int Version
    {
        get { return version; }
        set { version = value; }
    }

    internal int Flags
    {
        get { return flags; }
        set { flags = value; }
    }

    internal int Checksum
    {
        get { return checksum; }
        set { checksum = value; }
    }

    internal IList<Range> Entries
    {
        get { return entries; }
    }

    private int version;
    private int flags;
    private int checksum;
    private readonly List<Range> entries = new List<Range>();
}
