/*
 * Holds ninety-two FileBlock fields and two integers, and passes them to and from a binary stream
 * in one fixed order. ReadState and WriteState walk the same sequence: blocks 01 to 87, then the
 * two integers, then blocks 88 to 92. A profile written by one can be read back by the other only
 * while both lists stay identical. ReadPartialState covers blocks 01 to 38 and ReadExtendedState
 * covers 39 to 73, and neither touches the integers. The Has methods test whether chosen blocks
 * have an aszu above zero, and ApplyThreshold copies one value into the aszt of four blocks.
 */
using System.IO;

#pragma warning disable 1591

/// <summary>
/// Every block field is created when the object is built, so the readers, the writer and the Has
/// methods only meet a null block if a caller assigns null to one of the non-readonly internal
/// fields.
/// </summary>
internal sealed class ProfileData
{
    /// <summary>
    /// Blocks 01 to 87 come first in the stream, in numeric order. A new block needs a line at the
    /// same position in both ReadState and WriteState, or every later value shifts.
    /// </summary>
    internal FileBlock RecordList01 = new FileBlock();

    internal FileBlock RecordList02 = new FileBlock();

    internal FileBlock RecordList03 = new FileBlock();

    internal FileBlock RecordList04 = new FileBlock();

    internal FileBlock RecordList05 = new FileBlock();

    internal FileBlock RecordList06 = new FileBlock();

    internal FileBlock RecordList07 = new FileBlock();

    internal FileBlock RecordList08 = new FileBlock();

    internal FileBlock RecordList09 = new FileBlock();

    internal FileBlock RecordList10 = new FileBlock();

    internal FileBlock RecordList11 = new FileBlock();

    internal FileBlock RecordList12 = new FileBlock();

    internal FileBlock RecordList13 = new FileBlock();

    internal FileBlock RecordList14 = new FileBlock();

    internal FileBlock RecordList15 = new FileBlock();

    internal FileBlock RecordList16 = new FileBlock();

    internal FileBlock RecordList17 = new FileBlock();

    internal FileBlock RecordList18 = new FileBlock();

    internal FileBlock RecordList19 = new FileBlock();

    internal FileBlock RecordList20 = new FileBlock();

    internal FileBlock RecordList21 = new FileBlock();

    internal FileBlock RecordList22 = new FileBlock();

    internal FileBlock RecordList23 = new FileBlock();

    internal FileBlock RecordList24 = new FileBlock();

    internal FileBlock RecordList25 = new FileBlock();

    /// <summary>
    /// Unlike the others, this block is private and readonly. Only the reference is fixed, so
    /// ReadState, WriteState and ReadPartialState still call its aszv. No Has method looks at it.
    /// </summary>
    private readonly FileBlock RecordList26 = new FileBlock();

    internal FileBlock RecordList27 = new FileBlock();

    internal FileBlock RecordList28 = new FileBlock();

    internal FileBlock RecordList29 = new FileBlock();

    internal FileBlock RecordList30 = new FileBlock();

    internal FileBlock RecordList31 = new FileBlock();

    internal FileBlock RecordList32 = new FileBlock();

    internal FileBlock RecordList33 = new FileBlock();

    internal FileBlock RecordList34 = new FileBlock();

    internal FileBlock RecordList35 = new FileBlock();

    internal FileBlock RecordList36 = new FileBlock();

    internal FileBlock RecordList37 = new FileBlock();

    internal FileBlock RecordList38 = new FileBlock();

    internal FileBlock RecordList39 = new FileBlock();

    internal FileBlock RecordList40 = new FileBlock();

    internal FileBlock RecordList41 = new FileBlock();

    internal FileBlock RecordList42 = new FileBlock();

    internal FileBlock RecordList43 = new FileBlock();

    internal FileBlock RecordList44 = new FileBlock();

    internal FileBlock RecordList45 = new FileBlock();

    internal FileBlock RecordList46 = new FileBlock();

    internal FileBlock RecordList47 = new FileBlock();

    internal FileBlock RecordList48 = new FileBlock();

    internal FileBlock RecordList49 = new FileBlock();

    internal FileBlock RecordList50 = new FileBlock();

    internal FileBlock RecordList51 = new FileBlock();

    internal FileBlock RecordList52 = new FileBlock();

    internal FileBlock RecordList53 = new FileBlock();

    internal FileBlock RecordList54 = new FileBlock();

    internal FileBlock RecordList55 = new FileBlock();

    internal FileBlock RecordList56 = new FileBlock();

    internal FileBlock RecordList57 = new FileBlock();

    internal FileBlock RecordList58 = new FileBlock();

    internal FileBlock RecordList59 = new FileBlock();

    internal FileBlock RecordList60 = new FileBlock();

    internal FileBlock RecordList61 = new FileBlock();

    internal FileBlock RecordList62 = new FileBlock();

    internal FileBlock RecordList63 = new FileBlock();

    internal FileBlock RecordList64 = new FileBlock();

    internal FileBlock RecordList65 = new FileBlock();

    internal FileBlock RecordList66 = new FileBlock();

    internal FileBlock RecordList67 = new FileBlock();

    internal FileBlock RecordList68 = new FileBlock();

    internal FileBlock RecordList69 = new FileBlock();

    internal FileBlock RecordList70 = new FileBlock();

    internal FileBlock RecordList71 = new FileBlock();

    internal FileBlock RecordList72 = new FileBlock();

    internal FileBlock RecordList73 = new FileBlock();

    internal FileBlock RecordList74 = new FileBlock();

    internal FileBlock RecordList75 = new FileBlock();

    internal FileBlock RecordList76 = new FileBlock();

    internal FileBlock RecordList77 = new FileBlock();

    internal FileBlock RecordList78 = new FileBlock();

    internal FileBlock RecordList79 = new FileBlock();

    internal FileBlock RecordList80 = new FileBlock();

    internal FileBlock RecordList81 = new FileBlock();

    internal FileBlock RecordList82 = new FileBlock();

    internal FileBlock RecordList83 = new FileBlock();

    internal FileBlock RecordList84 = new FileBlock();

    internal FileBlock RecordList85 = new FileBlock();

    internal FileBlock RecordList86 = new FileBlock();

    internal FileBlock RecordList87 = new FileBlock();

    /// <summary>
    /// These two integers sit between blocks 87 and 88 in the full layout. Only ReadState assigns
    /// them and only WriteState emits them, so they stay 0 after a partial or extended read on a
    /// fresh object.
    /// </summary>
    private int storedValue1;

    private int storedValue2;

    /// <summary>
    /// Blocks 88 to 92 follow the two integers in the full layout. They lie beyond the ranges of
    /// both ReadPartialState and ReadExtendedState.
    /// </summary>
    internal FileBlock RecordList88 = new FileBlock();

    internal FileBlock RecordList89 = new FileBlock();

    internal FileBlock RecordList90 = new FileBlock();

    internal FileBlock RecordList91 = new FileBlock();

    internal FileBlock RecordList92 = new FileBlock();

    /// <summary>
    /// True when block 53 or block 54 has an aszu above zero; a zero or negative aszu in both gives
    /// false.
    /// </summary>
    internal bool HasPrimaryEntries()
    {
        return this.RecordList53.aszu > 0 || this.RecordList54.aszu > 0;
    }

    /// <summary>
    /// Any one of blocks 78 to 83 or block 92 with a positive aszu makes this true. The || chain
    /// stops at the first block that qualifies, so the later ones are not read.
    /// </summary>
    internal bool HasSecondaryEntries()
    {
        return this.RecordList78.aszu > 0 || this.RecordList79.aszu > 0 || this.RecordList80.aszu > 0 || this.RecordList81.aszu > 0 || this.RecordList82.aszu > 0 || this.RecordList83.aszu > 0 || this.RecordList92.aszu > 0;
    }

    /// <summary>
    /// Checks blocks 28, 29 and 30 in that order and returns true at the first with an aszu above
    /// zero.
    /// </summary>
    internal bool HasTertiaryEntries()
    {
        return this.RecordList28.aszu > 0 || this.RecordList29.aszu > 0 || this.RecordList30.aszu > 0;
    }

    /// <summary>
    /// Block 63 is passed over by ReadExtendedState, so after that read it still reports whatever
    /// aszu it held before. Blocks 85 and 90 are outside both partial readers.
    /// </summary>
    internal bool HasQuaternaryEntries()
    {
        return this.RecordList63.aszu > 0 || this.RecordList85.aszu > 0 || this.RecordList90.aszu > 0;
    }

    /// <summary>
    /// Tests only block 31, which ReadPartialState does read.
    /// </summary>
    internal bool HasAuxEntries()
    {
        return this.RecordList31.aszu > 0;
    }

    /// <summary>
    /// Block 56 is one of the positions ReadExtendedState sends to a throwaway block, so after an
    /// extended read this answer reflects the field's earlier contents.
    /// </summary>
    internal bool HasFooterEntries()
    {
        return this.RecordList56.aszu > 0;
    }

    /// <summary>
    /// Tests only block 71, which is read by ReadExtendedState as well as by ReadState.
    /// </summary>
    internal bool HasHeaderEntries()
    {
        return this.RecordList71.aszu > 0;
    }

    /// <summary>
    /// Block 89 is set only by ReadState, since it lies after the two integers and outside both
    /// partial ranges.
    /// </summary>
    internal bool HasNoteEntries()
    {
        return this.RecordList89.aszu > 0;
    }

    /// <summary>
    /// Block 86 is outside both partial readers, so only ReadState changes what this returns.
    /// </summary>
    internal bool HasLinkEntries()
    {
        return this.RecordList86.aszu > 0;
    }

    /// <summary>
    /// Tests only block 72, one of the last blocks ReadExtendedState reads.
    /// </summary>
    internal bool HasMarkEntries()
    {
        return this.RecordList72.aszu > 0;
    }

    /// <summary>
    /// Reads the complete layout. The stream must be at the first block's data, and the calls run
    /// strictly one after another on the same reader, so this order must match WriteState item for
    /// item.
    /// </summary>
    internal void ReadState(BinaryReader reader)
    {
        this.RecordList01.aszv(reader);
        this.RecordList02.aszv(reader);
        this.RecordList03.aszv(reader);
        this.RecordList04.aszv(reader);
        this.RecordList05.aszv(reader);
        this.RecordList06.aszv(reader);
        this.RecordList07.aszv(reader);
        this.RecordList08.aszv(reader);
        this.RecordList09.aszv(reader);
        this.RecordList10.aszv(reader);
        this.RecordList11.aszv(reader);
        this.RecordList12.aszv(reader);
        this.RecordList13.aszv(reader);
        this.RecordList14.aszv(reader);
        this.RecordList15.aszv(reader);
        this.RecordList16.aszv(reader);
        this.RecordList17.aszv(reader);
        this.RecordList18.aszv(reader);
        this.RecordList19.aszv(reader);
        this.RecordList20.aszv(reader);
        this.RecordList21.aszv(reader);
        this.RecordList22.aszv(reader);
        this.RecordList23.aszv(reader);
        this.RecordList24.aszv(reader);
        this.RecordList25.aszv(reader);
        this.RecordList26.aszv(reader);
        this.RecordList27.aszv(reader);
        this.RecordList28.aszv(reader);
        this.RecordList29.aszv(reader);
        this.RecordList30.aszv(reader);
        this.RecordList31.aszv(reader);
        this.RecordList32.aszv(reader);
        this.RecordList33.aszv(reader);
        this.RecordList34.aszv(reader);
        this.RecordList35.aszv(reader);
        this.RecordList36.aszv(reader);
        this.RecordList37.aszv(reader);
        this.RecordList38.aszv(reader);
        this.RecordList39.aszv(reader);
        this.RecordList40.aszv(reader);
        this.RecordList41.aszv(reader);
        this.RecordList42.aszv(reader);
        this.RecordList43.aszv(reader);
        this.RecordList44.aszv(reader);
        this.RecordList45.aszv(reader);
        this.RecordList46.aszv(reader);
        this.RecordList47.aszv(reader);
        this.RecordList48.aszv(reader);
        this.RecordList49.aszv(reader);
        this.RecordList50.aszv(reader);
        this.RecordList51.aszv(reader);
        this.RecordList52.aszv(reader);
        this.RecordList53.aszv(reader);
        this.RecordList54.aszv(reader);
        this.RecordList55.aszv(reader);
        this.RecordList56.aszv(reader);
        this.RecordList57.aszv(reader);
        this.RecordList58.aszv(reader);
        this.RecordList59.aszv(reader);
        this.RecordList60.aszv(reader);
        this.RecordList61.aszv(reader);
        this.RecordList62.aszv(reader);
        this.RecordList63.aszv(reader);
        this.RecordList64.aszv(reader);
        this.RecordList65.aszv(reader);
        this.RecordList66.aszv(reader);
        this.RecordList67.aszv(reader);
        this.RecordList68.aszv(reader);
        this.RecordList69.aszv(reader);
        this.RecordList70.aszv(reader);
        this.RecordList71.aszv(reader);
        this.RecordList72.aszv(reader);
        this.RecordList73.aszv(reader);
        this.RecordList74.aszv(reader);
        this.RecordList75.aszv(reader);
        this.RecordList76.aszv(reader);
        this.RecordList77.aszv(reader);
        this.RecordList78.aszv(reader);
        this.RecordList79.aszv(reader);
        this.RecordList80.aszv(reader);
        this.RecordList81.aszv(reader);
        this.RecordList82.aszv(reader);
        this.RecordList83.aszv(reader);
        this.RecordList84.aszv(reader);
        this.RecordList85.aszv(reader);
        this.RecordList86.aszv(reader);
        this.RecordList87.aszv(reader);
        // BinaryReader.ReadInt32 takes four little-endian bytes for each integer and throws
        // EndOfStreamException if the stream ends first.
        this.storedValue1 = reader.ReadInt32();
        this.storedValue2 = reader.ReadInt32();
        this.RecordList88.aszv(reader);
        this.RecordList89.aszv(reader);
        this.RecordList90.aszv(reader);
        this.RecordList91.aszv(reader);
        this.RecordList92.aszv(reader);
    }

    /// <summary>
    /// Emits items in exactly the sequence ReadState consumes them. Moving one line here misaligns
    /// every value read after it on the way back.
    /// </summary>
    internal void WriteState(BinaryWriter writer)
    {
        this.RecordList01.aszv(writer);
        this.RecordList02.aszv(writer);
        this.RecordList03.aszv(writer);
        this.RecordList04.aszv(writer);
        this.RecordList05.aszv(writer);
        this.RecordList06.aszv(writer);
        this.RecordList07.aszv(writer);
        this.RecordList08.aszv(writer);
        this.RecordList09.aszv(writer);
        this.RecordList10.aszv(writer);
        this.RecordList11.aszv(writer);
        this.RecordList12.aszv(writer);
        this.RecordList13.aszv(writer);
        this.RecordList14.aszv(writer);
        this.RecordList15.aszv(writer);
        this.RecordList16.aszv(writer);
        this.RecordList17.aszv(writer);
        this.RecordList18.aszv(writer);
        this.RecordList19.aszv(writer);
        this.RecordList20.aszv(writer);
        this.RecordList21.aszv(writer);
        this.RecordList22.aszv(writer);
        this.RecordList23.aszv(writer);
        this.RecordList24.aszv(writer);
        this.RecordList25.aszv(writer);
        this.RecordList26.aszv(writer);
        this.RecordList27.aszv(writer);
        this.RecordList28.aszv(writer);
        this.RecordList29.aszv(writer);
        this.RecordList30.aszv(writer);
        this.RecordList31.aszv(writer);
        this.RecordList32.aszv(writer);
        this.RecordList33.aszv(writer);
        this.RecordList34.aszv(writer);
        this.RecordList35.aszv(writer);
        this.RecordList36.aszv(writer);
        this.RecordList37.aszv(writer);
        this.RecordList38.aszv(writer);
        this.RecordList39.aszv(writer);
        this.RecordList40.aszv(writer);
        this.RecordList41.aszv(writer);
        this.RecordList42.aszv(writer);
        this.RecordList43.aszv(writer);
        this.RecordList44.aszv(writer);
        this.RecordList45.aszv(writer);
        this.RecordList46.aszv(writer);
        this.RecordList47.aszv(writer);
        this.RecordList48.aszv(writer);
        this.RecordList49.aszv(writer);
        this.RecordList50.aszv(writer);
        this.RecordList51.aszv(writer);
        this.RecordList52.aszv(writer);
        this.RecordList53.aszv(writer);
        this.RecordList54.aszv(writer);
        this.RecordList55.aszv(writer);
        this.RecordList56.aszv(writer);
        this.RecordList57.aszv(writer);
        this.RecordList58.aszv(writer);
        this.RecordList59.aszv(writer);
        this.RecordList60.aszv(writer);
        this.RecordList61.aszv(writer);
        this.RecordList62.aszv(writer);
        this.RecordList63.aszv(writer);
        this.RecordList64.aszv(writer);
        this.RecordList65.aszv(writer);
        this.RecordList66.aszv(writer);
        this.RecordList67.aszv(writer);
        this.RecordList68.aszv(writer);
        this.RecordList69.aszv(writer);
        this.RecordList70.aszv(writer);
        this.RecordList71.aszv(writer);
        this.RecordList72.aszv(writer);
        this.RecordList73.aszv(writer);
        this.RecordList74.aszv(writer);
        this.RecordList75.aszv(writer);
        this.RecordList76.aszv(writer);
        this.RecordList77.aszv(writer);
        this.RecordList78.aszv(writer);
        this.RecordList79.aszv(writer);
        this.RecordList80.aszv(writer);
        this.RecordList81.aszv(writer);
        this.RecordList82.aszv(writer);
        this.RecordList83.aszv(writer);
        this.RecordList84.aszv(writer);
        this.RecordList85.aszv(writer);
        this.RecordList86.aszv(writer);
        this.RecordList87.aszv(writer);
        // Eight bytes in all, two little-endian Int32 values, placed between blocks 87 and 88 as
        // ReadState expects.
        writer.Write(this.storedValue1);
        writer.Write(this.storedValue2);
        this.RecordList88.aszv(writer);
        this.RecordList89.aszv(writer);
        this.RecordList90.aszv(writer);
        this.RecordList91.aszv(writer);
        this.RecordList92.aszv(writer);
    }

    /// <summary>
    /// Calls aszv on blocks 01 to 38 only. Blocks 39 onward and the two integers are not touched
    /// and keep their earlier contents. ReadExtendedState starts at block 39, so together the two
    /// cover blocks 01 to 73.
    /// </summary>
    internal void ReadPartialState(BinaryReader reader)
    {
        this.RecordList01.aszv(reader);
        this.RecordList02.aszv(reader);
        this.RecordList03.aszv(reader);
        this.RecordList04.aszv(reader);
        this.RecordList05.aszv(reader);
        this.RecordList06.aszv(reader);
        this.RecordList07.aszv(reader);
        this.RecordList08.aszv(reader);
        this.RecordList09.aszv(reader);
        this.RecordList10.aszv(reader);
        this.RecordList11.aszv(reader);
        this.RecordList12.aszv(reader);
        this.RecordList13.aszv(reader);
        this.RecordList14.aszv(reader);
        this.RecordList15.aszv(reader);
        this.RecordList16.aszv(reader);
        this.RecordList17.aszv(reader);
        this.RecordList18.aszv(reader);
        this.RecordList19.aszv(reader);
        this.RecordList20.aszv(reader);
        this.RecordList21.aszv(reader);
        this.RecordList22.aszv(reader);
        this.RecordList23.aszv(reader);
        this.RecordList24.aszv(reader);
        this.RecordList25.aszv(reader);
        this.RecordList26.aszv(reader);
        this.RecordList27.aszv(reader);
        this.RecordList28.aszv(reader);
        this.RecordList29.aszv(reader);
        this.RecordList30.aszv(reader);
        this.RecordList31.aszv(reader);
        this.RecordList32.aszv(reader);
        this.RecordList33.aszv(reader);
        this.RecordList34.aszv(reader);
        this.RecordList35.aszv(reader);
        this.RecordList36.aszv(reader);
        this.RecordList37.aszv(reader);
        this.RecordList38.aszv(reader);
    }

    /// <summary>
    /// Continues the sequence at block 39 and ends at block 73. Positions 41, 42, 51, 56 and 63 are
    /// given to new FileBlock instances that are dropped at once. Each of those positions still
    /// gets its aszv call on the reader, which keeps later blocks in step, while the matching
    /// fields keep what they held. For example, RecordList56 and RecordList63 are unchanged
    /// afterwards.
    /// </summary>
    internal void ReadExtendedState(BinaryReader reader)
    {
        this.RecordList39.aszv(reader);
        this.RecordList40.aszv(reader);
        // Positions 41 and 42 go to throwaway blocks, so RecordList41 and RecordList42 are not
        // changed by this method.
        new FileBlock().aszv(reader);
        new FileBlock().aszv(reader);
        this.RecordList43.aszv(reader);
        this.RecordList44.aszv(reader);
        this.RecordList45.aszv(reader);
        this.RecordList46.aszv(reader);
        this.RecordList47.aszv(reader);
        this.RecordList48.aszv(reader);
        this.RecordList49.aszv(reader);
        this.RecordList50.aszv(reader);
        // Position 51 is handled the same way; RecordList51 is left as it was.
        new FileBlock().aszv(reader);
        this.RecordList52.aszv(reader);
        this.RecordList53.aszv(reader);
        this.RecordList54.aszv(reader);
        this.RecordList55.aszv(reader);
        // Position 56 is discarded here, so HasFooterEntries still sees the RecordList56 contents
        // from before this call.
        new FileBlock().aszv(reader);
        this.RecordList57.aszv(reader);
        this.RecordList58.aszv(reader);
        this.RecordList59.aszv(reader);
        this.RecordList60.aszv(reader);
        this.RecordList61.aszv(reader);
        this.RecordList62.aszv(reader);
        // Position 63 is discarded, which leaves the RecordList63 part of HasQuaternaryEntries
        // unaffected by this read.
        new FileBlock().aszv(reader);
        this.RecordList64.aszv(reader);
        this.RecordList65.aszv(reader);
        this.RecordList66.aszv(reader);
        this.RecordList67.aszv(reader);
        this.RecordList68.aszv(reader);
        this.RecordList69.aszv(reader);
        this.RecordList70.aszv(reader);
        this.RecordList71.aszv(reader);
        this.RecordList72.aszv(reader);
        this.RecordList73.aszv(reader);
    }

    /// <summary>
    /// Gives blocks 09, 10, 11 and 15 the same aszt value. Every other block keeps its own aszt.
    /// </summary>
    internal void ApplyThreshold(int threshold)
    {
        this.RecordList09.aszt = threshold;
        this.RecordList15.aszt = threshold;
        this.RecordList10.aszt = threshold;
        this.RecordList11.aszt = threshold;
    }
}
