/*
 * Reads a message made of tagged fields after a length prefix, dispatching on field number until
 * field 0 ends the loop. Sections and items build up in lists, while header, footer and length
 * keep the last value read. Field 4 and every unknown field number are skipped according to their
 * wire type.
 */
using System.Collections.Generic;

internal sealed class RecordReader5
{
    internal long length;

    /// <summary>
    /// Root passed in at construction. The reading code does not use it.
    /// </summary>
    internal Session rootNode;

    internal hqz section;

    internal MessageHeader header;

    internal fc footer;

    /// <summary>
    /// Holds only the most recently read item. All items are kept in items.
    /// </summary>
    internal Header2 item;

    internal List<Header2> items;

    internal List<hqz> sections;

    internal RecordReader5(Session root)
    {
        rootNode = root;
        items = new List<Header2>();
        sections = new List<hqz>();
    }

    internal void ReadRecords(ByteReader2 reader)
    {
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.fieldNumber)
            {
                // Unknown field numbers leave the switch and reach the SkipField call after it.
                // Every listed field except 0 continues the loop directly.
                default:
                    break;
                case 0:
                    return;
                case 1:
                {
                    hqz entry = hqz.bnks(reader);
                    // Only the bnkr value of the parsed entry is stored, not the entry itself.
                    sections.Add(entry.bnkr);
                    continue;
                }
                case 2:
                {
                    MessageHeader messageHeader = new MessageHeader();
                    messageHeader.ReadFields(reader);
                    // A repeated field 2 replaces the earlier header. Field 3 treats the footer
                    // the same way.
                    header = messageHeader;
                    continue;
                }
                case 3:
                {
                    fc footerRecord = new fc();
                    footerRecord.kws(reader);
                    footer = footerRecord;
                    continue;
                }
                case 4:
                    reader.SkipField(token.wireType);
                    continue;
                case 5:
                    length = reader.ReadVarInt64();
                    continue;
                case 6:
                    item = Header2.Read(reader);
                    items.Add(item);
                    continue;
            }

            reader.SkipField(token.wireType);
        }
    }
}
