/*
 * Writes one picture data atom to a BinaryWriter and picks a structured writer by the atom's image
 * data kind. Without a stored atom, it writes the passed part's handle and kind itself and reduces
 * both sizes by 8. With a stored atom, it uses that atom and its codec instead. Unknown data is
 * skipped by seeking.
 */
using System.IO;

internal sealed class ImageDataWriter3 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase filePart, BinaryWriter writer)
    {
        ItemPair atom = (ItemPair)filePart;
        CodecBase2 codec;
        int dataSize;
        int allocatedSize;
        if (this.pictureDataAtom == null)
        {
            ArrayWriters2.WriteCodedValue(atom.GetHandle(), writer);
            writer.Write((uint)atom.GetSecond());
            codec = null;
            // For example, a dataSize of 100 becomes 92 for the payload that follows.
            dataSize = this.dataSize - 8;
            allocatedSize = this.allocatedSize - 8;
        }
        else
        {
            atom = pictureDataAtom;
            codec = pictureDataAtom.GetFirst();
            dataSize = this.dataSize;
            allocatedSize = this.dataSize;
        }
        switch (atom.GetSecond())
        {
            case ImageDataKind.ImageDataTypeUnknown:
                {
                    // Skipping leaves these bytes unwritten and needs a seekable stream, because
                    // Seek throws NotSupportedException on a stream that cannot seek.
                    writer.BaseStream.Seek((long)dataSize, SeekOrigin.Current);
                    break;
                }
            case ImageDataKind.ImageDataTypeBitmap:
                {
                    BitmapDataRecord pbm = (BitmapDataRecord)codec;
                    new StructuredBlockWriter(pbm, dataSize, allocatedSize).WriteTo(atom.GetFirst(), writer);
                    break;
                }
            case ImageDataKind.ImageDataTypeMetafile:
                {
                    KeyedPayload2 pictureStructure = (KeyedPayload2)codec;
                    new PointWriter(pictureStructure, dataSize, allocatedSize).WriteTo(atom.GetFirst(), writer);
                    break;
                }
            default:
                {
                    // Any other kind is reported as corrupt data, with the kind's name added to
                    // the message.
                    throw new CorruptDataException(ResourceStrings2.GetString(-923732308) + atom.GetSecond().ToString());
                }
        }
    }

    internal ImageDataWriter3(ItemPair pictureDataAtom, int dataSize, int allocatedSize)
    {
        this.pictureDataAtom = pictureDataAtom;
        this.dataSize = dataSize;
        this.allocatedSize = allocatedSize;
    }

    private readonly ItemPair pictureDataAtom;

    private readonly int dataSize;

    private readonly int allocatedSize;
}
