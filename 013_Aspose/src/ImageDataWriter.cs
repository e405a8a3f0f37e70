/*
 * Writes one image record to a binary stream. With no embedded handle, the record's own header and
 * type code are written first; otherwise the embedded handle and its frame are used instead. The
 * type code then picks a bitmap or metafile writer, skips the payload for the unknown type, or
 * throws for any other value.
 */
using System.IO;

internal sealed class ImageDataWriter : ComponentSerializer
{
    private readonly EffectHandle embedded;

    private readonly int dataSize;

    private readonly int totalSize;

    internal ImageDataWriter(EffectHandle embedded, int dataSize, int totalSize)
    {
        this.embedded = embedded;
        this.dataSize = dataSize;
        this.totalSize = totalSize;
    }

    internal override void WriteImage(RecordBase record, BinaryWriter writer)
    {
        EffectHandle handle = (EffectHandle)(object)record;
        ImageFrame2 image;
        int size;
        int length;
        if (this.embedded == null)
        {
            HeaderWriter2.d(((Descriptor)handle).d(), writer);
            writer.Write((uint)handle.kip());
            image = null;
            // Both sizes drop by 8 here, so dataSize 100 and totalSize 120 pass 92 and 112 to the
            // payload writer. image stays null on this path.
            size = this.dataSize - 8;
            length = this.totalSize - 8;
        }
        else
        {
            handle = this.embedded;
            image = (ImageFrame2)(object)this.embedded.d();
            size = this.dataSize;
            // The embedded path passes dataSize as both size and length and does not use
            // totalSize.
            length = this.dataSize;
        }

        ImageDataType dataType = handle.kip();
        switch (dataType)
        {
            case ImageDataType.ImageDataTypeUnknown:
                // Unknown data is not written; the stream position just moves forward by size
                // bytes.
                writer.BaseStream.Seek(size, SeekOrigin.Current);
                break;
            case ImageDataType.ImageDataTypeBitmap:
                new BitmapBlockWriter((BitmapData2)(object)image, size, length).WriteBlock(handle.d(), writer);
                break;
            case ImageDataType.ImageDataTypeMetafile:
                new EntryWriter((MetafileData)(object)image, size, length).WriteEntry(handle.d(), writer);
                break;
            default:
                throw new BadLayoutException("Invalid type in metadata stream: " + handle.kip().ToString());
        }
    }
}
