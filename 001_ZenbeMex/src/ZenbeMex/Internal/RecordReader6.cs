/*
 * Reads one length-prefixed record from the stream per call and returns null at end of stream. It
 * throws IOException for an invalid prefix, a zero or oversized length, or a length longer than
 * what remains in a seekable stream.
 */
using System.IO;

namespace ZenbeMex.Internal;

internal sealed class RecordReader6
{
    private readonly Stream stream;

    public RecordReader6(Stream stream) => this.stream = stream;

    public LengthPrefixedBlock ReadRecord()
    {
      uint length = StreamLength.ReadLength(this.stream, out StreamLength.LengthFlags flags);
      if ((flags & StreamLength.LengthFlags.EndOfStream) == StreamLength.LengthFlags.EndOfStream)
        return (LengthPrefixedBlock) null;
      if ((flags & StreamLength.LengthFlags.Invalid) == StreamLength.LengthFlags.Invalid)
        throw new IOException(StringTable2.Lookup(-2077971771));
      if (length == 0U || length > (uint) int.MaxValue || this.stream.CanSeek && (long) length > this.stream.Length - this.stream.Position)
        throw new IOException(StringTable2.Lookup(-2077971771));
      bool isCompressed = (flags & StreamLength.LengthFlags.Compressed) == StreamLength.LengthFlags.Compressed;
      byte kind = StreamLength.ReadByte(this.stream);
      // The length counts the type byte read just before, so a length of 5 yields one type byte
      // and a 4-byte data array.
      byte[] data = new byte[(int) length - 1];
      StreamLength.ReadFully(this.stream, data);
      BlockType type = (BlockType) kind;
      return type == BlockType.Headered ? (LengthPrefixedBlock) new HeaderedBuffer(isCompressed, data) : new LengthPrefixedBlock(type, isCompressed, data);
    }
}
