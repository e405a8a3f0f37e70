/*
 * Reads an EMF+ metafile object whose data may span several records. On the first record (metafile
 * null), it reads the type and data size and allocates a buffer; on later records, it resumes the
 * buffer kept in the state's graphics objects under the current object id. When ReadFrom reports
 * the buffer complete, its bytes become MetafileData and the entry is removed; otherwise the
 * partial buffer is stored for the next call.
 */
using A = SelneNo.FileFormats.Emf.EmfPlus;

internal static class EmfPlusMetafileIO
{
    public static A::Objects.EmfPlusMetafile ReadMetafile(A::Objects.EmfPlusMetafile metafile, int length, int dataSize, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        A::Objects.EmfPlusMetafile result;

        int temp;

        ByteBuffer2 buffer;
        if (metafile == null)
        {
            result = new A::Objects.EmfPlusMetafile();
            result.Type = (A::Consts.EmfPlusMetafileDataType)(reader.ReadInt32());
            result.MetafileDataSize = reader.ReadInt32();
            // The type and size fields just read take 8 bytes, which are subtracted from both the
            // record length and the data size.
            temp = (length - 8);
            buffer = new ByteBuffer2(dataSize - 8);
        }
        else
        {
            result = metafile;
            temp = length;
            buffer = state.GetGraphicsObjects()[(int)state.GetCurrentObjectId()];
        }
        long position = reader.BaseStream.Position;
        if (buffer.ReadFrom(temp, reader))
        {
            SetMetafileData(result, buffer.GetBuffer());
            state.GetGraphicsObjects().Remove((int)state.GetCurrentObjectId());
        }
        else
        {
            state.GetGraphicsObjects()[(int)state.GetCurrentObjectId()] = buffer;
        }

        // Whatever ReadFrom did, the stream must have advanced by exactly temp bytes.
        if (((position + temp) != reader.BaseStream.Position))
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringTable.GetString(1522682426));
        }
        return result;
    }

    public static void WriteMetafile(A::Objects.EmfPlusMetafile metafile, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        writer.Write(((int)(metafile.Type)));
        writer.Write(metafile.MetafileDataSize);
        writer.Write(metafile.MetafileData, 0, metafile.MetafileData.Length);
    }

    private static void SetMetafileData(A::Objects.EmfPlusMetafile metafile, byte[] data)
    {
        metafile.MetafileData = data;
    }
}
