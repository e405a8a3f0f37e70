/*
 * Keeps editable range starts and ends, each at a position, along with one editor code per start
 * and a table of user names, and moves them to and from binary tables. The reading constructor
 * depends on its order: editor codes and names come first, then all ends, then the starts. Each
 * start looks up its code by its own index and relinks the end whose index it stores. When
 * building, AddRangeStart and AddRangeEnd keep the code table and end lookup in step before
 * WriteTables runs. AppendRanges merges another codec's ranges into this one.
 */
using System;
using System.IO;

internal sealed class EditableRangeCodec
{
    private readonly EditorCodeTable editorCodes = new EditorCodeTable();
    private readonly UserNameTable userNames = new UserNameTable();
    private readonly IndexedList3<ZenbeMex.EditableRangeStart> rangeStarts = new IndexedList3<ZenbeMex.EditableRangeStart>(0);
    private readonly IndexedList3<ZenbeMex.EditableRangeEnd> rangeEnds = new IndexedList3<ZenbeMex.EditableRangeEnd>(0);
    /// <summary>
    /// Maps a range end's Id to its index in rangeEnds. AddRangeEnd fills it, and WriteRangeStarts
    /// reads it to store each start's end index; unset Ids come back as -1 through GetEndIndex.
    /// </summary>
    private readonly ChangeList endIndexes = new ChangeList();

    internal EditableRangeCodec() { }

    internal EditableRangeCodec(CompatHelper info, BinaryReader reader)
    {
        editorCodes.Read(reader, info.TableInfo.EditorCodes);
        userNames.Read(reader, info.TableInfo.UserNames);
        reader.BaseStream.Seek(info.TableInfo.RangeEnds.Offset, SeekOrigin.Begin);
        BinaryTableLoader.ReadTableSlice(reader, info.TableInfo.RangeEnds.Length, 0, new RecordHandlerAdapter(this), StringTable2.Lookup(-2076329955));
        reader.BaseStream.Seek(info.TableInfo.RangeStarts.Offset, SeekOrigin.Begin);
        // The 6 equals the bytes WriteRangeStarts writes for each start: an Int32 end index and a
        // UInt16 column value.
        BinaryTableLoader.ReadTableSlice(reader, info.TableInfo.RangeStarts.Length, 6, new RangeStartRecordReader(this), StringTable2.Lookup(-2076329981));
        rangeStarts.AddTerminator(int.MaxValue);
        rangeEnds.AddTerminator(int.MaxValue);
    }

    internal void WriteTables(CompatHelper info, BinaryWriter writer, int endPosition)
    {
        // With no editor codes nothing is written, and the TableInfo offsets and lengths keep
        // whatever they held. AddRangeStart adds one code per start, so this also means there are
        // no starts.
        if (editorCodes.GetCount() == 0)
            return;
        info.TableInfo.EditorCodes.Offset = (int)writer.BaseStream.Position;
        info.TableInfo.EditorCodes.Length = editorCodes.Write(writer, true);
        info.TableInfo.RangeStarts.Offset = (int)writer.BaseStream.Position;
        info.TableInfo.RangeStarts.Length = WriteRangeStarts(writer, endPosition);
        info.TableInfo.RangeEnds.Offset = (int)writer.BaseStream.Position;
        info.TableInfo.RangeEnds.Length = WriteRangeEnds(writer, endPosition);
        info.TableInfo.UserNames.Offset = (int)writer.BaseStream.Position;
        info.TableInfo.UserNames.Length = userNames.Write(writer);
    }

    /// <summary>
    /// Layout: each start's position as Int32, then endPosition, then for each start its end index
    /// (-1 when no end carries its Id) and its column value. For example, 3 starts take 3×4 + 4 +
    /// 3×6 = 34 bytes, which is the returned length.
    /// </summary>
    private int WriteRangeStarts(BinaryWriter writer, int endPosition)
    {
        if (rangeStarts.GetCount() == 0)
            return 0;
        long start = writer.BaseStream.Position;
        for (int y = 0; y < rangeStarts.GetCount(); y++)
            writer.Write(GetStartPosition(y));
        writer.Write(endPosition);
        for (int i = 0; i < rangeStarts.GetCount(); i++)
        {
            ZenbeMex.EditableRangeStart es = GetStart(i);
            int eq = GetEndIndex(es.Id);
            writer.Write(eq);
            writer.Write((ushort)es.GetColumnInfo());
        }

        return (int)(writer.BaseStream.Position - start);
    }

    /// <summary>
    /// This is the same position list as the starts, closed by endPosition, with no data per end,
    /// so 2 ends give 12 bytes.
    /// </summary>
    private int WriteRangeEnds(BinaryWriter writer, int endPosition)
    {
        if (rangeEnds.GetCount() == 0)
            return 0;
        long start = writer.BaseStream.Position;
        for (int y = 0; y < rangeEnds.GetCount(); y++)
            writer.Write(GetEndPosition(y));
        writer.Write(endPosition);
        return (int)(writer.BaseStream.Position - start);
    }

    internal void AddRangeStart(int position, ZenbeMex.EditableRangeStart rangeStart)
    {
        int code;
        // A start with a single user stores that user's index in the name table plus one, adding
        // the name first if the table lacks it. Otherwise it stores the editor group's code.
        if (StringHelper.IsValid(rangeStart.GetSingleUser()))
        {
            var names = userNames.GetNames();
            int nameIndex = names.IndexOf(rangeStart.GetSingleUser());
            if (nameIndex < 0)
            {
                names.Add(rangeStart.GetSingleUser());
                nameIndex = names.Count - 1;
            }
            code = nameIndex + 1;
        }
        else
            code = PageSizeConverter.ToCode(rangeStart.GetEditorGroup());
        editorCodes.Add(code);
        rangeStarts.Add(position, rangeStart);
    }

    internal void AddRangeEnd(int position, ZenbeMex.EditableRangeEnd rangeEnd)
    {
        int index = rangeEnds.Add(position, rangeEnd);
        endIndexes.Set(rangeEnd.Id, index);
    }

    /// <summary>
    /// The placeholder is not entered in endIndexes, so no start is ever written as pointing to it.
    /// </summary>
    internal void AddPlaceholderRangeEnd(int position)
    {
        rangeEnds.Add(position, new ZenbeMex.EditableRangeEnd(null));
    }

    /// <summary>
    /// This is called once per start record, in file order, so the current count of starts is both
    /// this start's slot in editorCodes and its new Id. A code that FromCode turns into
    /// int.MinValue is a user name, read as names[code - 1]: code 1 gives the first name.
    /// </summary>
    internal void ReadRangeStart(BinaryReader reader, int position)
    {
        int index = rangeStarts.GetCount();
        int code = editorCodes[index];
        int editorValue = PageSizeConverter.FromCode(code);
        string s = string.Empty;
        ZenbeMex.EditorType et = ZenbeMex.EditorType.Unspecified;
        if (editorValue == int.MinValue)
            s = userNames.GetNames()[code - 1];
        else
            et = (ZenbeMex.EditorType)editorValue;
        var endIndex = reader.ReadInt32();
        int columnInfo = reader.ReadUInt16();
        ZenbeMex.EditableRangeStart r = new ZenbeMex.EditableRangeStart(null, index, s, et, columnInfo);
        rangeStarts.Add(position, r);
        // The end at the stored index takes this start's Id, pairing the two again; a negative
        // index leaves the start unpaired.
        if (endIndex >= 0)
            GetEnd(endIndex).Id = index;
    }

    private int GetEndIndex(int id)
    {
        int index = endIndexes[id];
        if (!ChangeList.IsUnset(index))
            return index;
        return -1;
    }

    /// <summary>
    /// Positions are shifted by positionOffset and Ids by idOffset, and starts go through
    /// AddRangeStart so their codes and names enter this codec's tables. The result is one past the
    /// largest shifted Id: idOffset 10 with Ids 0 to 2 returns 13, and an empty codec returns 11.
    /// </summary>
    internal int AppendRanges(EditableRangeCodec other, int positionOffset, int idOffset)
    {
        int maxId = idOffset;
        for (int i = 0; i < other.rangeStarts.GetCount(); i++)
        {
            int id = other.GetStartPosition(i);
            ZenbeMex.EditableRangeStart es = other.GetStart(i);
            es.Id += idOffset;
            maxId = Math.Max(maxId, es.Id);
            AddRangeStart(positionOffset + id, es);
        }

        for (int j = 0; j < other.rangeEnds.GetCount(); j++)
        {
            int id = other.GetEndPosition(j);
            ZenbeMex.EditableRangeEnd er = other.GetEnd(j);
            er.Id += idOffset;
            maxId = Math.Max(maxId, er.Id);
            AddRangeEnd(positionOffset + id, er);
        }

        return maxId + 1;
    }

    private int GetStartPosition(int index)
    {
        return rangeStarts.GetPosition(index);
    }

    private int GetEndPosition(int index)
    {
        return rangeEnds.GetPosition(index);
    }

    private ZenbeMex.EditableRangeStart GetStart(int index)
    {
        return rangeStarts.GetItem(index);
    }

    private ZenbeMex.EditableRangeEnd GetEnd(int index)
    {
        return rangeEnds.GetItem(index);
    }

    internal IndexedList3<ZenbeMex.EditableRangeStart> GetRangeStarts()
    {
        return rangeStarts;
    }

    internal IndexedList3<ZenbeMex.EditableRangeEnd> GetRangeEnds()
    {
        return rangeEnds;
    }
}
