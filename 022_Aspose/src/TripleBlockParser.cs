/// <summary>
/// Parses three 12-byte point records from the 36 bytes that begin at offset 60 of the input, so
/// data needs at least 96 bytes or Array.Copy throws ArgumentException.
/// </summary>
internal sealed class TripleBlockParser {
    private PointRecord first;
    private PointRecord second;
    private PointRecord third;
    public TripleBlockParser(byte[] data) {
        byte[] block = new byte[36];
        System.Array.Copy((System.Array)data, 60, (System.Array)block, 0, 36);
        byte[] entry = new byte[12];
        System.Array.Copy((System.Array)block, 0, (System.Array)entry, 0, 12);
        first = new PointRecord(entry);
        // The second and third records come from block offsets 12 and 24, which are input offsets
        // 72 and 84.
        System.Array.Copy((System.Array)block, 12, (System.Array)entry, 0, 12);
        second = new PointRecord(entry);
        System.Array.Copy((System.Array)block, 24, (System.Array)entry, 0, 12);
        third = new PointRecord(entry);
    }
}
