/*
 * Fills Data for a record of type 360 from a NameDefinition's link kind. The first two bytes hold
 * a short code: 0 for Normal, 1 for DDELink and 2 otherwise. Strings written through BinaryCodec
 * follow.
 */
using System;

/// <summary>
/// Builds the data of the link record that belongs to a defined name.
/// </summary>
internal sealed class DdeDataBuilder : RecordBase3
{
    internal DdeDataBuilder()
    {
        RecordType = 360;
    }

    internal void BuildDdeData(NameDefinition name)
    {
        LinkKind kind = name.GetLinkKind();
        int offset = 2;
        if (kind == LinkKind.Normal)
        {
            // Eighteen bytes: the code, a pooled string written from offset 2, then four 255 bytes
            // at the offset that write returns.
            Data = new byte[2 + 12 + 4];
            byte[] terminator = new byte[] { 255, 255, 255, 255 };
            Array.Copy(BitConverter.GetBytes((short)0), 0, Data, 0, 2);
            offset = BinaryCodec.WriteNullableString(Data, offset, StringPool.Lookup(-187908106));
            Array.Copy(terminator, 0, Data, offset, 4);
            return;
        }
        if (kind == LinkKind.DDELink)
        {
            string[] topics = name.GetDdeNames();
            // Allows two bytes per character of each topic, plus 8 more after the code.
            Data = new byte[2 + 8 + (topics[0].Length << 1) + (topics[1].Length << 1)];
            Array.Copy(BitConverter.GetBytes((short)1), 0, Data, 0, 2);
            offset = BinaryCodec.WriteString(Data, offset, topics[0]);
            offset = BinaryCodec.WriteString(Data, offset, topics[1]);
            return;
        }
        string linkName, linkItem;
        name.GetOleLink(out linkName, out linkItem);
        // Allows two bytes per character of linkName, plus 16 more after the code.
        Data = new byte[2 + 16 + linkName.Length * 2];
        Array.Copy(BitConverter.GetBytes((short)2), 0, Data, 0, 2);
        offset = BinaryCodec.WriteNullableString(Data, offset, StringPool.Lookup(-187908106));
        offset = BinaryCodec.WriteString(Data, offset, linkName);
    }
}
