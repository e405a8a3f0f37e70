/*
 * Reads a color as four consecutive bytes, red, green, blue, then alpha, into a new ColorRecord.
 */
using System.IO;

internal sealed class ColorReader : DirectoryReaderBase {
    public ColorReader() {
    }
    internal override ShallowCopyable ReadColor(BinaryReader d) {
        ColorRecord color = new ColorRecord();
        color.Red(d.ReadByte());
        color.Green(d.ReadByte());
        color.Blue(d.ReadByte());
        color.Alpha(d.ReadByte());
        return color;
    }
}
