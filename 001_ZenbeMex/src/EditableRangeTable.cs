/*
 * Keeps editable ranges as lists of starts and ends at document positions, together with a record
 * code for each start and a table of single-user names, and reads and writes them as binary
 * blocks. Loading reads the codes and names, then the end table, then the start table, because
 * each start carries the index of its end and stamps its own id on that end. Saving writes codes,
 * starts, ends and names, and stores each block's offset and length in the header. Ends are also
 * indexed by id so that a start can find its end when written.
 */
using System;
using System.IO;
using ZenbeMex;

internal sealed class EditableRangeTable
{
    /// <summary>
    /// Holds one record for each start, in the same order, so index i here belongs to the start at
    /// index i.
    /// </summary>
    private readonly RecordList mRecords = new RecordList();
    private readonly NameTable2 mNames = new NameTable2();
    private readonly ElementList<EditableRangeStart> mStarts = new ElementList<EditableRangeStart>(0);
    private readonly ElementList<EditableRangeEnd> mEnds = new ElementList<EditableRangeEnd>(0);
    /// <summary>
    /// Maps a range id to the index of its end in mEnds; only AddEnd fills it.
    /// </summary>
    private readonly ChangeCounter mEndIndexes = new ChangeCounter();

    internal EditableRangeTable()
    {
    }

    internal EditableRangeTable(DocumentContext6 context, BinaryReader reader)
    {
        mRecords.LoadRecords(reader, context.Header.EditorTypes);
        mNames.Read(reader, context.Header.EditorNames);

        reader.BaseStream.Seek((long)context.Header.EndTable.Offset, SeekOrigin.Begin);
        // The record sizes 0 and 6 match what the writers put after the positions: nothing for
        // ends, and a 4-byte end index plus 2-byte flags for starts.
        RecordLoader.Load(reader, context.Header.EndTable.Length, 0, new RangeEndReader(this), StringTable.GetString(1247583913));

        reader.BaseStream.Seek((long)context.Header.StartTable.Offset, SeekOrigin.Begin);
        RecordLoader.Load(reader, context.Header.StartTable.Length, 6, new RangeStartReader(this), StringTable.GetString(1247583903));

        mStarts.Finish(int.MaxValue);
        mEnds.Finish(int.MaxValue);
    }

    internal void WriteTo(DocumentContext6 context, BinaryWriter writer, int endPosition)
    {
        // With no records nothing is written, and the header entries keep their previous values.
        if (mRecords.GetCount() == 0)
            return;

        context.Header.EditorTypes.Offset = (int)writer.BaseStream.Position;
        context.Header.EditorTypes.Length = mRecords.WriteBlockInternal(writer, true);

        context.Header.StartTable.Offset = (int)writer.BaseStream.Position;
        context.Header.StartTable.Length = WriteStarts(writer, endPosition);

        context.Header.EndTable.Offset = (int)writer.BaseStream.Position;
        context.Header.EndTable.Length = WriteEnds(writer, endPosition);

        context.Header.EditorNames.Offset = (int)writer.BaseStream.Position;
        context.Header.EditorNames.Length = mNames.WriteBlock(writer);
    }

    private int WriteStarts(BinaryWriter writer, int endPosition)
    {
        if (mStarts.Count() == 0)
            return 0;

        long startOffset = writer.BaseStream.Position;

        for (int i = 0; i < mStarts.Count(); i++)
        {
            writer.Write(GetStartPosition(i));
        }

        // The extra trailing position closes the list, so n starts write n + 1 positions.
        writer.Write(endPosition);

        for (int i = 0; i < mStarts.Count(); i++)
        {
            EditableRangeStart start = GetStart(i);
            int endIndex = GetEndIndex(start.Id);
            // Is -1 when no end was added under this start's id; on reading, ReadStart skips
            // linking for a negative index.
            writer.Write(endIndex);
            writer.Write((ushort)start.GetFlags());
        }

        return (int)(writer.BaseStream.Position - startOffset);
    }

    private int WriteEnds(BinaryWriter writer, int endPosition)
    {
        if (mEnds.Count() == 0)
            return 0;

        long startOffset = writer.BaseStream.Position;

        for (int i = 0; i < mEnds.Count(); i++)
        {
            writer.Write(GetEndPosition(i));
        }

        writer.Write(endPosition);

        return (int)(writer.BaseStream.Position - startOffset);
    }

    /// <summary>
    /// A single user takes precedence over the editor group. A user not found in the name table
    /// is added to it first. The record is added alongside the start so both lists stay parallel.
    /// </summary>
    internal void AddStart(int position, EditableRangeStart start)
    {
        int record;
        if (StringHelper.HasValue(start.GetSingleUser()))
        {
            if (mNames.GetNames().IndexOf(start.GetSingleUser()) < 0)
                mNames.GetNames().Add(start.GetSingleUser());
            // The name is stored as its index + 1: the first name gives record 1, which ReadStart
            // maps back to names[0] when FromCode returns int.MinValue.
            record = mNames.GetNames().IndexOf(start.GetSingleUser()) + 1;
        }
        else
            record = EditorTypeMapper.ToCode(start.GetEditorGroup());

        mRecords.AddRecord(record);
        mStarts.Add(position, start);
    }

    internal void AddEnd(int position, EditableRangeEnd end)
    {
        int index = mEnds.Add(position, end);
        mEndIndexes.Set(end.Id, index);
    }

    internal void AddEmptyEnd(int position)
    {
        // This end is not entered in mEndIndexes, so no start can link to it on saving.
        mEnds.Add(position, new EditableRangeEnd((DocumentBase)null));
    }

    internal void ReadStart(BinaryReader reader, int position)
    {
        // Ids are assigned in read order (0, 1, 2 and so on) and also index mRecords, so the
        // records must already be loaded.
        int id = mStarts.Count();
        int endIndex = reader.ReadInt32();
        int flags = reader.ReadUInt16();

        int record = mRecords[id];
        int editorCode = EditorTypeMapper.FromCode(record);
        string singleUser = string.Empty;
        EditorType editorGroup = EditorType.Unspecified;

        if (editorCode == int.MinValue)
            singleUser = mNames.GetNames()[record - 1];
        else
            editorGroup = (EditorType)editorCode;

        EditableRangeStart start = new EditableRangeStart((DocumentBase)null, id, singleUser, editorGroup, flags);
        mStarts.Add(position, start);
        if (endIndex >= 0)
            GetEnd(endIndex).Id = id;
    }

    private int GetEndIndex(int id)
    {
        int index = mEndIndexes[id];
        if (!ChangeCounter.IsMissing(index))
            return index;

        return -1;
    }

    /// <summary>
    /// Appends the ranges of another table, shifting positions by positionOffset and ids by
    /// idOffset, and returns one past the highest id seen. Ids 0 and 1 with idOffset 10 become 10
    /// and 11 and return 12; an empty table returns idOffset + 1. Starts go through AddStart, so
    /// single-user names are re-added to this table's own names and records.
    /// </summary>
    internal int AppendRanges(EditableRangeTable other, int positionOffset, int idOffset)
    {
        int maxId = idOffset;

        for (int i = 0; i < other.mStarts.Count(); i++)
        {
            int position = other.GetStartPosition(i);
            EditableRangeStart start = other.GetStart(i);
            start.Id += idOffset;
            maxId = Math.Max(maxId, start.Id);
            AddStart(positionOffset + position, start);
        }

        for (int i = 0; i < other.mEnds.Count(); i++)
        {
            int position = other.GetEndPosition(i);
            EditableRangeEnd end = other.GetEnd(i);
            end.Id += idOffset;
            maxId = Math.Max(maxId, end.Id);
            AddEnd(positionOffset + position, end);
        }

        return maxId + 1;
    }

    private int GetStartPosition(int index)
    {
        return mStarts.GetPosition(index);
    }

    private int GetEndPosition(int index)
    {
        return mEnds.GetPosition(index);
    }

    private EditableRangeStart GetStart(int index)
    {
        return mStarts.GetItem(index);
    }

    private EditableRangeEnd GetEnd(int index)
    {
        return mEnds.GetItem(index);
    }

    internal ElementList<EditableRangeStart> GetStartRanges()
    {
        return mStarts;
    }

    internal ElementList<EditableRangeEnd> GetEndRanges()
    {
        return mEnds;
    }
}
