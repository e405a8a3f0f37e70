/*
 * Reads and writes EMF+ image objects. ReadImage either starts a new image by reading its version
 * and type, or continues an image whose data began earlier. It then dispatches on the type: bitmap
 * and metafile data go to their own readers, and unknown data is skipped. WriteImage writes the
 * version and type and then dispatches the same way. Types outside the three known ones throw
 * EmfException in both directions.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

static class EmfPlusImageCodec
{
    public static EmfPlusImage ReadImage(EmfPlusImage _image, int _size, int _recordSize, BinaryReader _reader, EmfPlusObjectState _options)
    {
        EmfPlusImage result;
        EmfPlusBaseImageData data;
        if (_image == null)
        {
            result = new EmfPlusImage();
            result.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(_reader);
            result.Type = (EmfPlusImageDataType)_reader.ReadInt32();
            data = null;

            // Both sizes drop by the 8 header bytes just read; a size of 100 leaves 92 bytes of
            // image data.
            _size = _size - 8;
            _recordSize = _recordSize - 8;
        }
        else
        {
            result = _image;
            // A continued image passes its existing data to the reader so the new bytes extend it.
            data = _image.ImageData;

            // For a continued image, all the remaining record bytes are counted as this chunk's
            // size.
            _recordSize = _size;
        }

        EmfPlusImageDataType imageType = result.Type;

        EmfPlusBaseImageData imageData;
        switch (imageType)
        {
            case EmfPlusImageDataType.ImageDataTypeUnknown:
                imageData = null;
                // Unknown image data is skipped by seeking past it, so the stream stays aligned
                // for the next record.
                _reader.BaseStream.Seek(_size, SeekOrigin.Current);
                break;
            case EmfPlusImageDataType.ImageDataTypeBitmap:
                imageData = EmfPlusBitmapIO.ReadBitmap((EmfPlusBitmap)data, _size, _recordSize, _reader, _options);
                break;
            case EmfPlusImageDataType.ImageDataTypeMetafile:
                imageData = EmfPlusMetafileIO.ReadMetafile((EmfPlusMetafile)data, _size, _recordSize, _reader, _options);
                break;
            default:
                throw new EmfException(StringTable.GetString(1522682458) + result.Type);
        }

        result.ImageData = imageData;
        return result;
    }

    public static void WriteImage(EmfPlusImage image, BinaryWriter writer, RecordWriteContext data)
    {
        EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(image.Version, writer);
        writer.Write((int)image.Type);
        switch (image.Type)
        {
            case EmfPlusImageDataType.ImageDataTypeUnknown:
                // Unknown images write only the header and mark the color mode as unknown.
                data.ColorMode = BitmapStorageKind.Unknown;
                return;
            case EmfPlusImageDataType.ImageDataTypeBitmap:
                EmfPlusBitmapIO.WriteBitmap((EmfPlusBitmap)image.ImageData, writer, data);
                return;
            case EmfPlusImageDataType.ImageDataTypeMetafile:
                EmfPlusMetafileIO.WriteMetafile((EmfPlusMetafile)image.ImageData, writer, data);
                return;
            default:
                throw new EmfException(StringTable.GetString(1522682458) + image.Type);
        }
    }
}
