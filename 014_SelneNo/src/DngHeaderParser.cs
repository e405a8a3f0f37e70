/*
 * Reads header fields from the stream in ProcessingState and raises DngException for certain tag
 * values. ValidateTiffEntry compares a 32-bit value with the expected one and, on a match, may
 * record a data offset before rejecting tags 6 and 9; CheckJpegMarker rejects data whose first two
 * tags are 255 then 216.
 */
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Dng.Decoder;

internal sealed class DngHeaderParser
{
    public static void ValidateTiffEntry(int offset, long expectedValue, ref ProcessingState state, ref RawData rawData,
        ref DngDocument document)
    {
        state.GetInternalData().GetStream().CopyRange(offset + 2, 0L);
        state.GetUnpackerData().SetByteOrder(18761);
        int tag = state.GetInternalData().GetStream().GetTag();
        if (tag == 6)
        {
            state.GetInternalData().GetStream().CopyRange(5L, 1L);
        }

        // On a mismatch nothing further happens; on a match tag 9 still reaches SetDataOffset
        // before the throw below.
        if (DngDecodeHelpers.ReadUInt32Value(ref state) != expectedValue)
        {
            return;
        }

        if (tag > 6)
        {
            state.GetUnpackerData().SetDataOffset(DngDecodeHelpers.ReadUInt32Value(ref state));
        }

        if (tag == 6 || tag == 9)
        {
            throw new DngException(StringDecoder.DecodeString(312517142));
        }
    }

    public static int CheckJpegMarker(long offset, ref ProcessingState state, ref RawData rawData,
        ref DngDocument document)
    {
        var stream = state.GetInternalData().GetStream();
        stream.CopyRange(offset, 0L);

        // The second GetTag runs only when the first returned 255, because of the short-circuiting
        // ||; any other pair returns 0.
        if (state.GetInternalData().GetStream().GetTag() != 255 || state.GetInternalData().GetStream().GetTag() != 216)
        {
            return 0;
        }

        throw new DngException(StringDecoder.DecodeString(312518098));
    }
}
