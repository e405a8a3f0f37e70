/*
 * Reads a picture record header from a binary reader and keeps three 32-bit offsets from it.
 * ReadHeader must run before the getters, which return zero until it does.
 */
using ZenbeMex.Tables;

internal sealed class MetafileHeader
{
    private uint firstOffset;
    private uint secondOffset;
    private uint thirdOffset;

    public MetafileHeader()
        : base()
    {
    }

    internal void ReadHeader(ImageConverter reader)
    {
        // The first 6 bytes are skipped without being checked.
        reader.ReadBytes(6);

        FrameTracker tracker = new FrameTracker();
        tracker.Read(reader);
        // The position is taken after the tracker record, so the alignment at the end measures
        // from here.
        int start = (int)reader.BaseStream.Position;

        // One 32-bit value is read and discarded before the extended header is skipped.
        reader.ReadUInt32();
        reader.SkipExtendedHeader();

        firstOffset = reader.ReadUInt32();
        secondOffset = reader.ReadUInt32();
        thirdOffset = reader.ReadUInt32();

        // Moves the reader to the end of the record, using the tracker's length from the saved
        // start. The next read then begins after this record however much was consumed.
        reader.AlignTo((int)tracker.GetLength(), start);
    }

    internal uint GetFirstOffset()
    {
        return firstOffset;
    }

    internal uint GetSecondOffset()
    {
        return secondOffset;
    }

    internal uint GetThirdOffset()
    {
        return thirdOffset;
    }
}
