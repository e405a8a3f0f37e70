/*
 * Writes an ImageSize record as its width followed by its height, with no header or length.
 */
using System.IO;

internal sealed class PairWriter4 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase record, BinaryWriter writer)
    {
        ImageSize size = (ImageSize)record;
        writer.Write(size.GetWidth());
        writer.Write(size.GetHeight());
    }
}
