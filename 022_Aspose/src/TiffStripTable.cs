/// <summary>
/// Holds TIFF strip layout: strip count, rows per strip, height, strip entries and a byte count.
/// </summary>
internal sealed class TiffStripTable {
    private uint stripCount;
    private uint rowsPerStrip;
    private uint height;
    private TiffStripEntry[] strips;
    private uint byteCount;
    public TiffStripTable() {
    }
}
