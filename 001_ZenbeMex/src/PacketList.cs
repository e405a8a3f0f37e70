/*
 * Holds a list of Table records and moves it to and from a stream as a length-prefixed block.
 * Serialize writes the tables into a memory buffer first, so their total length can be written
 * ahead of them. Deserialize reads that block back and parses tables until it is used up. Both
 * directions use AddTag to reject a repeated tag.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PacketList
{
    private readonly IList<Table> items;
    public PacketList(IList<Table> items)
    {
        if (items == null)
            throw new ArgumentNullException(StringTable.GetString(1246212237));

        this.items = items;
    }

    public IList<Table> GetItems()
    {
        return items;
    }

    public void Serialize(Stream stream)
    {
        MemoryStream buffer = new MemoryStream();
        short[] tags = BigEndianWriter.EmptyTags;
        foreach (Table table in this.GetItems())
        {
            tags = AddTag(tags, table.GetTag());
            // A repeated tag fails with error code 80 when writing; the read path uses 47.
            if (tags == null)
                throw new ErrorCodeException((short)80);

            table.Write(buffer);
        }

        int length = Convert.ToInt32(buffer.Length);
        BigEndianWriter.CheckLength(length);
        BigEndianWriter.WriteInt32(length, stream);
        buffer.WriteTo(stream);
    }

    public static PacketList Deserialize(Stream stream)
    {
        MemoryStream buffer = new MemoryStream(BigEndianWriter.ReadBlock(stream, 1), false);
        short[] tags = BigEndianWriter.EmptyTags;
        List<Table> tables = new List<Table>();
        while (buffer.Position < buffer.Length)
        {
            Table table = Table.Read(buffer);
            tags = AddTag(tags, table.GetTag());
            if (tags == null)
                throw new ErrorCodeException((short)47);

            tables.Add(table);
        }

        return new PacketList(tables);
    }

    /// <summary>
    /// Returns null when tag is already present, or otherwise a new array with tag appended;
    /// callers treat null as a duplicate.
    /// </summary>
    private static short[] AddTag(short[] tags, short tag)
    {
        if (ByteUtil.Contains(tags, tag))
            return null;

        return ByteUtil.Append(tags, tag);
    }
}
