/*
 * Serializes one element into a private memory buffer, then writes the record to the target stream
 * in a fixed order: subclass header, subclass body, buffered bytes, then zero padding up to a
 * 4-byte boundary. The context's ImageResource mode, which the serializer sees while it writes,
 * decides whether the record is emitted and what WriteRecord returns. One constructor builds its
 * own writer and a fresh context from a StreamContainer. The other shares an existing writer and
 * context, so several writers can act on one stream and one mode.
 */
using System.IO;
using ZenviNor;

internal abstract class AlignedRecordWriter<TTargetCommand> where TTargetCommand : ICountable, new()
{
    protected readonly ResourceHolder7 context;
    protected readonly StreamContainer container;
    protected readonly BinaryWriter writer;
    private readonly Stream Stream;
    private readonly MemoryStream BufferStream;
    private readonly BinaryWriter BufferWriter;

    public AlignedRecordWriter(StreamContainer streamContainer)
    {
        container = streamContainer;
        Stream = streamContainer.Stream;
        writer = new BinaryWriter(Stream);
        BufferStream = new MemoryStream();
        BufferWriter = new BinaryWriter(BufferStream);
        context = new ResourceHolder7();
    }

    public AlignedRecordWriter(BinaryWriter binaryWriter, ResourceHolder7 resourceHolder)
    {
        writer = binaryWriter;
        Stream = binaryWriter.BaseStream;
        container = null;
        BufferStream = new MemoryStream();
        BufferWriter = new BinaryWriter(BufferStream);
        context = resourceHolder;
    }

    /// <summary>
    /// Four zero bytes used as the padding source. At most three are ever written, because padding
    /// is only added when the remainder is 1 to 3.
    /// </summary>
    private static readonly byte[] EmptyArray = new byte[4];

    protected bool WriteRecord(BinarySerializer<TTargetCommand> serializer, TTargetCommand element)
    {
        // Truncating also moves the MemoryStream position back to 0, so Position below equals the
        // size of this element alone.
        BufferStream.SetLength(0);
        serializer.Write(element, BufferWriter, context);
        bool checkNeeded = false;

        switch (context.ImageResource)
        {
            // Auto writes the record and reports true. Revert skips it, discarding the already
            // serialized bytes, and resets the mode to Auto. Any other mode writes the record and
            // reports false.
            case CodecKind.Auto:
                checkNeeded = true;
                break;
            case CodecKind.Unchanged:
                throw new BlockFormatException("At the time of writing this algorithm(13.05.2017), this normalization mode was denied to use");
            case CodecKind.Revert:
                context.ImageResource = CodecKind.Auto;
                return false;
            default:
                break;
        }

        long length = BufferStream.Position;
        int position = (int)length;
        int reminder = position % 4;

        // The length is rounded up to a multiple of 4. For example, 10 buffered bytes give a
        // remainder of 2 and an expected length of 12.
        int expectedLength = position;
        if (reminder > 0)
        {
            expectedLength += 4 - reminder;
        }

        // The header must precede the body and the buffered bytes, since it announces the padded
        // length of what follows.
        WriteHeader(element, expectedLength);
        WriteBody(writer, element);

        byte[] data = BufferStream.ToArray();
        Stream.Write(data, 0, (int)length);

        // Continuing the example, 4 - 2 = 2 zero bytes pad the 10 data bytes out to the announced
        // 12.
        if (reminder > 0)
        {
            Stream.Write(EmptyArray, 0, 4 - reminder);
        }
        return checkNeeded;
    }

    public abstract int ComputeSize();

    protected abstract void WriteBody(BinaryWriter bufferWriter, TTargetCommand element);

    protected abstract void WriteHeader(TTargetCommand command, int expectedLength);
}
