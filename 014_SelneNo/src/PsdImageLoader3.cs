/*
 * Checks a stream for an eight-byte signature and then reads a length-prefixed metadata block into
 * a MetadataBlock2. IsValidHeader compares the first two big-endian words with fixed constants.
 * ReadHeader seeks to the block itself, so it does not depend on where IsValidHeader left the
 * stream, and it ends with the stream placed just past the block.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

// noinspection ALL
// ReSharper disable All
#pragma warning disable 1591
[TagAttribute]
internal sealed class PsdImageLoader3 : IStreamProbe
{
    public bool IsValidHeader(StreamContainer source, int length)
    {
        int secondWord;
        bool flag = false;
        byte[] header = new byte[8];
        // Fewer than 8 bytes read means the stream is too short, and the result stays false.
        if (source.Read(header) == 8)
        {
            int firstWord = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            secondWord = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            flag = firstWord == 943868237 && 1668641652 == secondWord;
        }
        return flag;
    }

    public ResourceBase ReadHeader(StreamContainer source, int length)
    {
        source.Seek(8L, SeekOrigin.Begin);
        // Reads bytes 8–15 and takes the big-endian word at bytes 12–15 as the block length, so
        // the block starts at offset 16.
        int blockLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(source, 8L), 4);
        long position = source.Position;
        if (blockLength < 0 || blockLength > source.Length - position)
        {
            throw new PsdImageException("Invalid block length.");
        }
        byte[] data = PsdIoHelpers.ReadBytes(source, blockLength);
        // Data is buffered in full first and the stream rewound, because the version word and
        // descriptor are then parsed a second time from the same bytes.
        source.Seek(position, SeekOrigin.Begin);
        if (ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(source, 4L), 0) != 16)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312892424));
        }

        var result = new MetadataBlock2(data);
        ReadDescriptor(source, ref result);
        // Seeks past the whole block, however many bytes the descriptor parsing consumed.
        source.Seek(position + data.Length, SeekOrigin.Begin);
        return result;
    }

    private static void ReadDescriptor(StreamContainer source, ref MetadataBlock2 block)
    {
        // The descriptor is read in order as a class name, a class identifier, a big-endian
        // property count, and then that many properties, each loaded from the underlying stream.
        block.SetClassInfo(PsdIoHelpers.ReadSwappedUnicodeString(source), new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(source)));
        int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(source, 4L), 0);
        for (int index = 0; index < count; ++index)
        {
            block.SetProperty(FormatHandlerRegistry2.LoadImage(source.Stream));
        }
    }
}
