/*
 * Recognises a stream by two big-endian words at its start, then reads one length-prefixed block
 * into a DocumentProperties3. Probe looks only at the first eight bytes. Open reads a length at
 * offset 8 and checks that the block fits and that its first word is 16. It then parses a name, a
 * length-prefixed bounds value and a counted list of items loaded through ImageHandlerRegistry4.
 * Finally Open leaves the stream just past the declared block.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PsdImageLoader : IStreamProbe
{
    public bool Probe(StreamContainer streamContainer, int i)
    {
        bool result = false;
        byte[] data = new byte[8];
        // If fewer than eight bytes can be read, the result stays false.
        if (streamContainer.Read(data) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(data, 0);
            int type = BigEndianConverter.ReadInt32BigEndian(data, 4);

            result = (signature == 0x3842494D) && (1130841444 == type);
        }
        return result;
    }

    public ChunkDescriptor Open(StreamContainer streamContainer, int i)
    {
        // This skips the eight bytes Probe checked. The length word occupies offsets 8 to 11, so
        // the position afterwards is 12.
        streamContainer.Seek(8L, SeekOrigin.Begin);
        int nameLength = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 4L), 0);
        long position = streamContainer.Position;
        // Negative lengths, and lengths that run past the end of the stream, are rejected before
        // anything is allocated.
        if (nameLength < 0 || nameLength > streamContainer.Stream.Length - position)
        {
            throw new PsdImageException("PsdDataPathBlocksHandler found an invalid data length on path selection resources.");
        }
        // Reading the whole block confirms it is present in full. Only the length of these bytes
        // is used afterwards.
        byte[] aux = PsdStreamHelper.ReadExactBytes(streamContainer, (long)nameLength);
        // The stream returns to offset 12, the start of the block, and parsing begins at the
        // block's first word, which must equal 16.
        streamContainer.Seek(12L, SeekOrigin.Begin);
        if (BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 4L), 0) != 16)
        {
            throw new PsdImageException("PsdDataPathBlocksHandler relies on non standard data format on path selection resources.");
        }

        DocumentProperties3 path = new DocumentProperties3();
        ReadBlocks(
            streamContainer,
            out var name,
            out var bounds,
            ref path);
        // This positions the stream right after the declared block, whatever ReadBlocks consumed.
        // For example, a length of 40 gives offset 52.
        streamContainer.Seek(position + (long)aux.Length, SeekOrigin.Begin);
        return path;
    }

    private static void ReadBlocks(StreamContainer streamContainer, out string name, out CadName bounds, ref DocumentProperties3 path)
    {
        // The name and bounds are read so the stream advances past them. Open discards both
        // values.
        name = PsdStreamHelper.ReadSwappedUnicodeStream(streamContainer);
        bounds = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(streamContainer));
        var num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 4L), 0);
        int num2 = 0;
        while (num2 < num)
        {
            // Each item is loaded straight from the underlying Stream and registered in read
            // order. A count of zero or less registers nothing.
            ContainerSegment item = ImageHandlerRegistry4.LoadImage(streamContainer.Stream);

            path.Register(item);
            num2++;
        }
    }
}
