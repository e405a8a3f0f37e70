/*
 * Groups two kinds of read operation behind one contract. The first kind returns a bool and takes
 * a key list, a short array, a single integer, short or key, or nothing at all. The second kind
 * returns another object, such as a byte reader, record lookup, buffer, byte source or block
 * processor, built from bytes, a format, a range, a header reference or image info. Only the bool
 * result tells the caller whether a read succeeded.
 */
using System.Collections.Generic;

internal interface IBitSetReader
{
    bool ReadList(IList<CharsetKey> keys);

    bool ReadShorts(short[] values);

    bool ReadFlag(int value);

    bool ReadIndex(int value);

    bool ReadAll();

    bool ReadNext();

    bool ReadOffset(int value);

    bool ReadLength(int value);

    bool ReadPosition();

    bool ReadCount(int value);

    bool ReadSize(int value);

    bool ReadTotal();

    bool ReadShort(short value);

    bool ReadItem(CharsetKey key);

    bool ReadMask(int value);

    bool ReadCurrentCount();

    IByteReader ReadBytes(byte[] data);

    IByteReader ReadSpan(EffectFormat format);

    RandomSource3 ReadCurrentSize();

    IRecordLookup ReadEncoded(byte[] data);

    IRecordLookup ReadPair(short kind, byte[] data);

    /// <summary>
    /// Format, start and count together define the range; no other member takes two integers.
    /// </summary>
    IBufferReader ReadRange(FormatProxy format, int start, int count);

    qqh ReadHeader(NodeReference reference);

    IContentSource2 ReadBlock(FlagSet3 flags);

    IBoxSource ReadRecord(SeriesIndexFlag flag);

    /// <summary>
    /// Takes a byte reader and returns one, so calls can be chained.
    /// </summary>
    IByteReader ReadStream(IByteReader reader);

    IByteBuffer2 ReadSlot(int value);

    IBufferedBytes ReadEntry(int value);

    IBufferedBytes ReadField(int value);

    IBytesSource ReadPacket(byte[] data);

    IBlockProcessor ReadToken(ImageInfo info);

    /// <summary>
    /// Takes the same image info as ReadToken plus a BigNumber context, and returns a chunk holder
    /// rather than a block processor.
    /// </summary>
    IChunkHolder ReadTokenWithContext(ImageInfo info, BigNumber context);

    IBlockCombiner ReadTokenIndex(ImageInfo info);

    IByteReader ReadSegment(int value);
}
