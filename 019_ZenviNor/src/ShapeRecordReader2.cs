using System.IO;

internal sealed class ShapeRecordReader2 : RecordReaderBase
{
    /// <summary>
    /// Reads the <see cref="ShapeRecord5"/> from the specified stream.
    /// </summary>
    /// <param name="op">The <see cref="ShapeRecord5"/>.</param>
    /// <param name="stream">The stream.</param>
    /// <returns><c>true</c> in case of success; <c>false</c> otherwise.</returns>
    internal override bool ReadFrom(ref ShapeRecord5 op, Stream stream)
    {
        // Reads two unsigned 16-bit values in order and replaces the caller's record with the
        // pair.
        var pair = new UShortPair2(op);
        var opr = new BinaryReader(stream);

        pair.SetFirst(opr.ReadUInt16());
        pair.SetSecond(opr.ReadUInt16());

        op = pair;

        return true;
    }
}
