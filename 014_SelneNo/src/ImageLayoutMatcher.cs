internal sealed class ImageLayoutMatcher
{
    /// <summary>
    /// Quality 0 with two entries with plane values 2 and 1.
    /// </summary>
    public static bool MatchLayoutA(DecoderState2 state)
    {
        // Both entries need Header 1, UsedEntries true and ValidRows false, with Checksum 0 then
        // 1. Because && stops at the first false test, a state with another quality or index is
        // rejected before any array is indexed.
        return state.Quality == 0 &&
            state.TransparentIndex == 2 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 2 &&
            state.Checksum[1] == 1 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1;
    }

    /// <summary>
    /// Quality 0 with four entries with plane values 4, 1, 2 and 1.
    /// </summary>
    public static bool MatchLayoutB(DecoderState2 state)
    {
        // Checksums run 0, 2, 1, 2. Entry 2 is the only one that must be unused, and its ValidRows
        // value is never tested, so either value passes.
        return state.Quality == 0 &&
            state.TransparentIndex == 4 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 4 &&
            state.Checksum[1] == 2 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1 &&
            state.Checksum[2] == 1 &&
            state.UsedEntries[2] == false &&
            state.Header[2] == 1 &&
            state.Planes[2][0] == 2 &&
            state.Checksum[3] == 2 &&
            state.UsedEntries[3] == true &&
            state.ValidRows[3] == false &&
            state.Header[3] == 1 &&
            state.Planes[3][0] == 1;
    }

    public static bool MatchLayoutC(DecoderState2 state)
    {
        // Once Quality is 1, RawBuffer is indexed at 0 and 1 before anything else, so a shorter
        // buffer throws instead of returning false. The single entry must have Checksum 0 and
        // plane value 1.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0x00 &&
            state.TransparentIndex == 1 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 1;
    }

    public static bool MatchLayoutD(DecoderState2 state)
    {
        // Entry tests match MatchLayoutA exactly; only Quality and the raw bytes FF 00 differ, so
        // D and A never both return true.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0x00 &&
            state.TransparentIndex == 2 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 2 &&
            state.Checksum[1] == 1 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1;
    }

    public static bool MatchLayoutE(DecoderState2 state)
    {
        // Entry tests repeat MatchLayoutB, including the untested ValidRows of entry 2; this is
        // the FF 00 variant with four entries.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0x00 &&
            state.TransparentIndex == 4 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 4 &&
            state.Checksum[1] == 2 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1 &&
            state.Checksum[2] == 1 &&
            state.UsedEntries[2] == false &&
            state.Header[2] == 1 &&
            state.Planes[2][0] == 2 &&
            state.Checksum[3] == 2 &&
            state.UsedEntries[3] == true &&
            state.ValidRows[3] == false &&
            state.Header[3] == 1 &&
            state.Planes[3][0] == 1;
    }

    public static bool MatchLayoutF(DecoderState2 state)
    {
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.TransparentIndex == 1 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 1;
    }

    public static bool MatchLayoutG(DecoderState2 state)
    {
        // Two-entry layout for raw bytes FF FF, with the same entry tests as A, D and J.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.TransparentIndex == 2 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 2 &&
            state.Checksum[1] == 1 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1;
    }

    public static bool MatchLayoutH(DecoderState2 state)
    {
        // Four-entry layout for raw bytes FF FF, with entry 2 required unused and its ValidRows
        // left open.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.TransparentIndex == 4 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 4 &&
            state.Checksum[1] == 2 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1 &&
            state.Checksum[2] == 1 &&
            state.UsedEntries[2] == false &&
            state.Header[2] == 1 &&
            state.Planes[2][0] == 2 &&
            state.Checksum[3] == 2 &&
            state.UsedEntries[3] == true &&
            state.ValidRows[3] == false &&
            state.Header[3] == 1 &&
            state.Planes[3][0] == 1;
    }

    /// <summary>
    /// Quality 1 and raw bytes FF 01.
    /// </summary>
    public static bool MatchLayoutI(DecoderState2 state)
    {
        // Only Planes[0][0] is read, so later elements of the plane array are unconstrained; the
        // entry must also have Checksum 0, Header 1, be used and have ValidRows false.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0x01 &&
            state.TransparentIndex == 1 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 1;
    }

    public static bool MatchLayoutJ(DecoderState2 state)
    {
        // Two-entry variant for raw bytes FF 01; a state that passes it fails D and G at their
        // second raw byte test.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0x01 &&
            state.TransparentIndex == 2 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 2 &&
            state.Checksum[1] == 1 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1;
    }

    public static bool MatchLayoutK(DecoderState2 state)
    {
        // Four-entry variant for FF 01; index 3 is read only after Quality, raw bytes and
        // TransparentIndex 4 have passed, so the entry arrays need four elements only then.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0x01 &&
            state.TransparentIndex == 4 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 4 &&
            state.Checksum[1] == 2 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1 &&
            state.Checksum[2] == 1 &&
            state.UsedEntries[2] == false &&
            state.Header[2] == 1 &&
            state.Planes[2][0] == 2 &&
            state.Checksum[3] == 2 &&
            state.UsedEntries[3] == true &&
            state.ValidRows[3] == false &&
            state.Header[3] == 1 &&
            state.Planes[3][0] == 1;
    }

    public static bool MatchLayoutL(DecoderState2 state)
    {
        // The conditions reduce to those of MatchLayoutF, so the two return the same result for
        // every state.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.TransparentIndex == 1 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 1;
    }

    public static bool MatchLayoutM(DecoderState2 state)
    {
        // Reduces to MatchLayoutG's conditions and returns the same result for every state.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.TransparentIndex == 2 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 2 &&
            state.Checksum[1] == 1 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1;
    }

    public static bool MatchLayoutN(DecoderState2 state)
    {
        // Reduces to MatchLayoutH's conditions, including leaving ValidRows of entry 2 untested.
        return state.Quality == 1 &&
            state.RawBuffer[0] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.RawBuffer[1] == 0xFF &&
            state.TransparentIndex == 4 &&
            state.Checksum[0] == 0 &&
            state.UsedEntries[0] == true &&
            state.ValidRows[0] == false &&
            state.Header[0] == 1 &&
            state.Planes[0][0] == 4 &&
            state.Checksum[1] == 2 &&
            state.UsedEntries[1] == true &&
            state.ValidRows[1] == false &&
            state.Header[1] == 1 &&
            state.Planes[1][0] == 1 &&
            state.Checksum[2] == 1 &&
            state.UsedEntries[2] == false &&
            state.Header[2] == 1 &&
            state.Planes[2][0] == 2 &&
            state.Checksum[3] == 2 &&
            state.UsedEntries[3] == true &&
            state.ValidRows[3] == false &&
            state.Header[3] == 1 &&
            state.Planes[3][0] == 1;
    }
}
