/*
 * Base for writers that emit records aligned to 4 bytes. EmitRecord first serializes a record into
 * a reusable memory buffer and checks the colour mode the record left in the shared context. It
 * then has the subclass set the item's header from the padded size and write through WriteBody,
 * and finally copies the buffered bytes and the zero padding to the output stream. Subclasses
 * supply GetSize, WriteBody and SetHeader.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf;

internal abstract class RecordWriter<T> : MetaImageContainer where T : ISizedObject, new()
{
	protected readonly RecordWriteContext context;

	protected readonly Stream stream;

	private readonly System.IO.MemoryStream body;

    private readonly System.IO.BinaryWriter bodyWriter;

    /// <summary>
    /// Zero bytes appended after a body to reach the next 4-byte boundary. At most 3 are used per
    /// record.
    /// </summary>
    private static byte[] padding = new byte[4];

    protected System.IO.BinaryWriter writer;
    
    public RecordWriter(MetaImage metaImage, StreamContainer streamContainer, bool flag) : base(metaImage, streamContainer, flag)
    {
        stream = streamContainer.Stream;
        writer = new System.IO.BinaryWriter(stream);
        body = new System.IO.MemoryStream();
        bodyWriter = new System.IO.BinaryWriter(body);
        context = new RecordWriteContext();
    }

	/// <summary>
	/// This overload shares the caller's context, so mode changes made while writing are visible to
	/// the caller. The base class receives no image or container.
	/// </summary>
	public RecordWriter(System.IO.BinaryWriter binaryWriter, RecordWriteContext writeContext) : base(null, null, false)
    {
        stream = binaryWriter.BaseStream;
        writer = new System.IO.BinaryWriter(stream);
        body = new System.IO.MemoryStream();
        bodyWriter = new System.IO.BinaryWriter(body);
        context = writeContext;
    }

    public abstract int GetSize();

    protected abstract void WriteBody(System.IO.BinaryWriter binaryWriter, T item);

    protected abstract void SetHeader(T item, int size);

    protected bool EmitRecord(EmfPlusRecordBase<T> record, T item)
    {
        // SetLength(0) empties the buffer and moves its position back to 0, so Position after the
        // write gives the body length.
        body.SetLength(0L);
        record.Write(item, bodyWriter, context);
        bool flag = false;
        BitmapStorageKind emfProcessingState = context.ColorMode;
        // Unsupported aborts with an exception. SkipThisImage resets the mode to Normal and
        // returns before anything is written. Normal and any other mode write the record, but only
        // Normal makes the method return true.
        switch (emfProcessingState)
        {
            case BitmapStorageKind.Normal:
                flag = true;
                break;
            case BitmapStorageKind.Unsupported:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringTable.GetString(1522681657));
            case BitmapStorageKind.SkipThisImage:
                context.ColorMode = BitmapStorageKind.Normal;
                return false;
        }
        int length = (int)body.Position;
        int paddedLength = length;
        // A 13-byte body leaves remainder 1, so the header is given 16 and 3 padding bytes follow
        // the body.
        int remainder = length % 4;
        if (remainder != 0)
        {
            paddedLength += 4 - remainder;
        }
        // SetHeader runs first so the padded size is already in the item when WriteBody writes it.
        SetHeader(item, paddedLength);
        WriteBody(writer, item);
        byte[] buffer = body.ToArray();
        writer.Write(buffer, 0, length);
        if (remainder != 0)
        {
            writer.Write(RecordWriter<T>.padding, 0, 4 - remainder);
        }
        return flag;
    }
}
