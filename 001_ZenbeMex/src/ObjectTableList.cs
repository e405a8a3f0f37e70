/*
 * Reads mqr entries and, for each entry with an offset, loads its data from a separate stream,
 * then drops adjacent duplicates. On writing, it stores the data again and records the new
 * offsets.
 */
using System.IO;

/// <summary>
/// Table of entries whose data is kept at offsets in a separate stream.
/// </summary>
internal sealed class ObjectTableList : ElementList<mqr>
{
    private readonly BinaryReader m_dataReader;
    internal static bool IsInitialized;

    internal ObjectTableList() : base(12)
    {
    }

    internal ObjectTableList(DocumentContext6 context, BinaryReader dataReader, BinaryReader reader)
        : this()
    {
        m_dataReader = dataReader;
        euxo(reader, context.emwn.aapi);
        RemoveDuplicates();
    }

    protected override ISerializable2 ReadEntry(BinaryReader reader)
    {
        mqr metaEntry = new mqr(reader);

        // uint.MaxValue marks an entry without data; an offset past the stream's end leaves cwgn
        // unread, and the data stream's position is restored in both cases.
        if (metaEntry.cwgk != uint.MaxValue)
        {
            long saveOffset = m_dataReader.BaseStream.Position;
            if (metaEntry.cwgk <= m_dataReader.BaseStream.Length)
            {
                m_dataReader.BaseStream.Seek(metaEntry.cwgk, SeekOrigin.Begin);
                metaEntry.cwgn = jcz.cesz(m_dataReader);
            }
            m_dataReader.BaseStream.Position = saveOffset;
        }

        return metaEntry;
    }

    internal void WriteEntries(BinaryWriter metaWriter)
    {
        for (int i = 0; i < enop(); i++)
        {
            mqr m = this[i];
            m.cwgm = uint.MaxValue;
            // Non-empty data is written at the writer's current position, which becomes the
            // entry's cwgk; empty data gets uint.MaxValue instead.
            if (m.cwgn.ebuz().Length != 0)
            {
                m.cwgk = (uint)metaWriter.BaseStream.Position;
                m.cwgn.cesz(metaWriter);
            }
            else
            {
                m.cwgk = uint.MaxValue;
            }
        }
    }

    private void RemoveDuplicates()
    {
        int i = 0;
        while (i < enoo() - 1)
        {
            // Removing at i without advancing lets a run of three equal neighbours collapse to one
            // entry.
            if (enot(i) == enot(i + 1))
                enom(i);
            else
                i++;
        }
    }
}
