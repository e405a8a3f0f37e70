/*
 * Recognizes a stream by an 8-byte signature made of two big-endian ints, and loads one
 * length-prefixed data block from it. LoadImage seeks to offset 8 and takes the block length from
 * the second int of the next 8 bytes. It reads that many bytes, then rewinds to re-read the
 * block's first int as a version. It accepts version 0x10 of any length, or version 1 only when
 * the block is 16 bytes. The stream is left just past the block.
 */
using SelneNo;

[LabelAttribute]
internal sealed class PsdImageLoader2 : ImageLoaderBase
{
    public PsdImageLoader2()
    {
    }

    public bool IsSignatureMatch(StreamContainer stream, int compressedFrameSize)
    {
        bool result = false;
        byte[] frame = new byte[8];
        // A stream shorter than 8 bytes returns false instead of throwing.
        if (stream.Read(frame) == 8)
        {
            int framemagic = BigEndianConverter.ReadBigEndianInt32(frame, 0);
            int framemagicr = BigEndianConverter.ReadBigEndianInt32(frame, 4);
            if (943868237 == framemagic && 1668115571 == framemagicr)
            {
                result = true;
            }
        }

        return result;
    }

    public ImageHeaderBase LoadImage(StreamContainer stream, int compressedFrameSize)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        // Only bytes 4..7 of this 8-byte read are used, as the block length; a negative length is
        // rejected.
        int thumbladeSize = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 8L), 4);
        if (thumbladeSize < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Data don't contain psd image version section. ");
        }

        long position = stream.Position;
        byte[] imgresfrm = PsdStrings.ReadBytes(stream, thumbladeSize);
        // The rewind is needed because the version is the first int of the block just read, and
        // the stream must afterwards be placed explicitly past the block.
        stream.Seek(position, SeekOrigin.Begin);
        int ver = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        // For example, version 1 with a 12-byte block throws, version 1 with a 16-byte block
        // passes, and version 16 passes at any length.
        if (ver != 0x10)
        {
            if (ver != 1 || imgresfrm.Length != 16)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Data don't contain psd image version section. ");
            }
        }

        var dataBlock = new DataBlockRecord(imgresfrm);
        // The stream is left after the block so the caller continues with the data that follows
        // it.
        stream.Seek(position + imgresfrm.Length, SeekOrigin.Begin);

        return dataBlock;
    }
}
