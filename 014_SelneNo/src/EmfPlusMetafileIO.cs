/*
 * Reads and writes an EMF+ embedded metafile object whose data may span several records. The first
 * record carries an 8-byte header with the type and declared data size, and it allocates a buffer
 * for the whole payload. Later records append to that buffer. The buffer waits in the read
 * context's pending buffers under the current object id until ReadFrom reports it complete, and
 * then it becomes the metafile's data.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusMetafileIO
{
    public static EmfPlusMetafile ReadMetafileRecord(EmfPlusMetafile metafile, int dataSize, int totalSize, BinaryReader reader, ReadContext context)
    {
        EmfPlusMetafile result;
        int size;
        ByteBuffer6 buffer;
        if (metafile == null)
        {
            result = new EmfPlusMetafile();
            result.Type = (EmfPlusMetafileDataType)reader.ReadInt32();
            result.MetafileDataSize = reader.ReadInt32();
            // Payload in this record excludes the 8 header bytes just read, so dataSize 48 gives
            // 40 bytes to copy.
            size = dataSize - 8;
            if (size < 0 || totalSize < 8 || totalSize - 8 > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new EmfException(StringDecoder.DecodeString(312939928));
            }

            // Sized for the full payload across all records, so totalSize 100 allocates 92 bytes
            // even when this record holds only 40 of them.
            buffer = new ByteBuffer6(totalSize - 8);
        }
        else
        {
            result = metafile;
            size = dataSize;
            buffer = context.GetPendingBuffers()[(int)context.GetCurrentObjectId()];
        }

        long position = reader.BaseStream.Position;
        if (buffer.ReadFrom(size, reader))
        {
            SetMetafileData(result, buffer.GetBuffer());
            context.GetPendingBuffers().Remove((int)context.GetCurrentObjectId());
        }
        else
        {
            context.GetPendingBuffers()[(int)context.GetCurrentObjectId()] = buffer;
        }

        // Each call must consume exactly size bytes, and any other advance of the stream throws.
        if (position + size != reader.BaseStream.Position)
        {
            throw new EmfException(StringDecoder.DecodeString(312939928));
        }

        return result;
    }

    public static void WriteMetafileRecord(EmfPlusMetafile metafile, BinaryWriter writer, ConfigHolder config)
    {
        writer.Write((int)metafile.Type);
        writer.Write(metafile.MetafileDataSize);
        writer.Write(metafile.MetafileData, 0, metafile.MetafileData.Length);
    }

    private static void SetMetafileData(EmfPlusMetafile metafile, byte[] data)
    {
        metafile.MetafileData = data;
    }
}
