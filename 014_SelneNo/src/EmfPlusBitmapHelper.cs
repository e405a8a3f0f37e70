/*
 * Reads and writes EMF+ bitmap objects whose pixel bytes may arrive over several calls. ReadBitmap
 * either starts a bitmap by reading its header or continues one, and it appends this call's bytes
 * to a buffer. If ReadFrom returns true, it decodes that buffer. Otherwise it parks the buffer in
 * runtime.cqzm() under runtime.cqzn() for the next call. WriteBitmap emits the same header and
 * then writes only compressed data itself.
 */
using System.IO;

internal static class EmfPlusBitmapHelper
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap ReadBitmap(
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap target,
        int dataSize, 
        int totalSize, 
        BinaryReader reader,
        ReadContext runtime)
    {
        bool hasIncompleteBitmapData = false;
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap result;
        int bitmapDataSize;
        ByteBuffer6 incompleteDataBuffer;
        // A null target starts a new bitmap, and a non-null target continues one whose partial
        // buffer an earlier call stored under runtime.cqzn().
        if (target == null)
        {
            result = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap();
            result.Width = reader.ReadInt32();
            result.Height = reader.ReadInt32();
            result.Stride = reader.ReadInt32();
            result.PixelFormat = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat)reader.ReadInt32();
            result.Type = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType)reader.ReadInt32();

            // The header is five Int32 fields, 0x14 = 20 bytes, so it is taken off both sizes. For
            // example, dataSize 100 and totalSize 1000 leave 80 bytes to read now into a 980-byte
            // buffer.
            bitmapDataSize = dataSize - 0x14;
            incompleteDataBuffer = new ByteBuffer6(totalSize - 0x14);
        }
        else
        {
            result = target;
            bitmapDataSize = dataSize;
            // No header repeats in a continuation, so all of dataSize counts as pixel data for the
            // saved buffer.
            incompleteDataBuffer = runtime.cqzm()[(int)runtime.cqzn()];
            hasIncompleteBitmapData = true;
        }

        long startPosition = reader.BaseStream.Position;

        // The accumulated bytes are decoded by the header's Type only when ReadFrom returns true.
        if (incompleteDataBuffer.ReadFrom(bitmapDataSize, reader))
        {
            switch (result.Type)
            {
                case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType.BitmapDataTypePixel:
                    result.BitmapData = new EmfPlusBitmapReader(result).ReadBitmapData(new MemoryStream(incompleteDataBuffer.GetBuffer()));
                    break;

                case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType.BitmapDataTypeCompressed:
                    result.BitmapData = CompressedImageHelper.CreateCompressedImage(incompleteDataBuffer.GetBuffer());
                    break;

                default:
                {
                    throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939020) + result.Type.ToString());
                }
            }

            // Once its bitmap is decoded, a continued buffer is removed from runtime.cqzm().
            if (hasIncompleteBitmapData)
            {
                runtime.cqzm().Remove((int)runtime.cqzn());
            }
        }
        else
        {
            // Stores the buffer, whether new or continued, so the next call with the same key
            // resumes filling it.
            runtime.cqzm()[(int)runtime.cqzn()] = incompleteDataBuffer;
        }

        // Each call must consume exactly bitmapDataSize bytes of the stream, and any other count
        // raises an EmfException.
        if (startPosition + bitmapDataSize != reader.BaseStream.Position)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939076));
        }

        return result;
    }

    public static void WriteBitmap(
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap target,
        BinaryWriter writer,
        ConfigHolder flow)
    {
        writer.Write(target.Width);
        writer.Write(target.Height);
        writer.Write(target.Stride);
        writer.Write((int)target.PixelFormat);
        writer.Write((int)target.Type);

        switch (target.Type)
        {
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType.BitmapDataTypePixel:
                {
                    // Pixel bitmaps write no pixel bytes here. The method only sets the flow flag
                    // to DataWritten and returns.
                    flow.Value = ContextState.DataWritten;

                    return;
                }
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType.BitmapDataTypeCompressed:
                {
                    var bmpData = target.BitmapData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompressedImage;
                    CompressedImageHelper.WriteCompressedImage(bmpData, writer);
                    return;
                }
            default:
            {
                var exceptionMessage2 = StringDecoder.DecodeString(312939020);
                exceptionMessage2 += target.Type.ToString();

                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(exceptionMessage2);
            }
        }
    }
}
