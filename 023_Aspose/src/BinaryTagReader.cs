/*
 * Wraps the given element in a new ImageElement, reads one 32-bit value from the stream into it,
 * then reads tag entries from the same stream with a TagReader that shares the item table, and
 * returns the element through the ref parameter.
 */
using System.IO;

internal sealed class BinaryTagReader
{
    private readonly ItemTable _resourceLoader;

    internal BinaryTagReader(ItemTable resourceLoader)
    {
        this._resourceLoader = resourceLoader;
    }

    internal bool ReadRecord(ref ElementBase2 image, Stream stream)
    {
        var br = new BinaryReader(stream);

        var element = new ImageElement(image);

        // This read must come first: the 4-byte value sits in the stream ahead of the entries that
        // TagReader consumes next.
        element.d((ElementBase2.aqm)br.ReadUInt32());

        var dsr = new TagReader(_resourceLoader, stream);
        element.d(dsr.ReadEntries(((ElementBase2)element).d()));

        image = element;

        return true;
    }
}
