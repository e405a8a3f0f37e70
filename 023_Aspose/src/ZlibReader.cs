/*
 * Decompresses one block taken from an InputStream, either as raw deflate data or wrapped in a
 * zlib header and trailing Adler-32 checksum. Decompress fetches the block, wraps its bytes in a
 * ByteBuffer and an InflateState, then picks a path by parseHeader. The header path checks the two
 * header bytes and the preset-dictionary flag, inflates into output, and can compare the trailer
 * with the computed checksum.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ZlibReader
{
  private readonly InputStream input;
  private readonly bool parseHeader;
  private bool requiresDictionary;
  private byte[] buffer = new byte[4];
  private bool dictionarySupported = true;
  private ByteBuffer stream;
  private uint checksum;
  private InflateState inflater;

  public ZlibReader(InputStream input, bool parseHeader)
  {
    this.input = input;
    this.parseHeader = parseHeader;
  }

  public bool RequiresDictionary() => this.requiresDictionary;

  public bool DictionarySupported() => this.dictionarySupported;

  public BlockResult Decompress(IList<byte> output, int offset, int end, bool verifyChecksum)
  {
    CompressedBlock block = this.input.UtiFd();
    // A block with non-zero c is not decompressed; its t comes back in c with success false.
    if ((int) block.c != 0)
      return new BlockResult()
      {
        d = false,
        c = block.t
      };
    // The stream is disposed when this using ends, so both paths must finish reading before they
    // return.
    using (this.stream = new ByteBuffer((Stream) new MemoryStream(block.d, 0, block.v), true))
    {
      this.inflater = new InflateState(this.stream);
      this.inflater.nqn();
      return this.parseHeader ? this.DecompressWithHeader(output, offset, end, verifyChecksum) : this.DecompressRaw(output, offset, end);
    }
  }

  private BlockResult DecompressWithHeader(IList<byte> output, int offset, int end, bool verifyChecksum)
  {
    // Adler-32 starts from 1, and it is reset here for each block.
    this.checksum = 1U;
    if (this.stream.sziFd(this.buffer, 0, 2) != 2)
      throw new EndOfStreamException(ResourceCache.Lookup(596715925));
    byte cmf = this.buffer[0];
    byte method = (byte) ((uint) cmf & 15U);
    byte info = (byte) (((int) cmf & 240) >> 4);
    int flags = (int) this.buffer[1];
    byte presetDictionary = (byte) ((flags & 32) >> 5);
    // The two header bytes, read as a big-endian number, must be a multiple of 31; for example,
    // 0x78 0x9C gives 30876 = 31 × 996.
    if (((int) cmf << 8 | flags) % 31 != 0)
      throw new ZlibException(ResourceCache.Lookup(596716016));
    this.requiresDictionary = presetDictionary > (byte) 0;
    if (this.requiresDictionary && !this.dictionarySupported)
      throw new NotSupportedException(ResourceCache.Lookup(596715995));
    BlockResult result = new BlockResult();
    switch ((BlockType) method)
    {
      case BlockType.Deflate:
        // info is the upper nibble of the first header byte, and the zlib format allows at most 7
        // there.
        if (info > (byte) 7)
          throw new ZlibException(ResourceCache.Lookup(596715810));
        // The returned position is an index into output, so the bytes produced are position −
        // offset.
        int position = this.inflater.d(output, offset, end - offset);
        if (this.inflater.d())
        {
          // The checksum covers only the bytes written in this call, starting at offset.
          this.checksum = Adler32.Update(this.checksum, output, offset, position - offset);
          result.v = position - offset;
          // Without verification the four trailer bytes are left unread.
          if (!verifyChecksum)
          {
            result.d = true;
            break;
          }
          if (this.stream.sziFd(this.buffer, 0, 4) != 4)
            throw new EndOfStreamException(ResourceCache.Lookup(596715899));
          // The trailer is big-endian: buffer[0] must equal bits 24–31 of the checksum and
          // buffer[3] bits 0–7.
          if ((this.checksum & (uint) byte.MaxValue) != (uint) this.buffer[3] || (this.checksum >> 8 & (uint) byte.MaxValue) != (uint) this.buffer[2] || (this.checksum >> 16 & (uint) byte.MaxValue) != (uint) this.buffer[1] || (this.checksum >> 24 & (uint) byte.MaxValue) != (uint) this.buffer[0])
            throw new ZlibException(ResourceCache.Lookup(596715853));
          result.d = true;
          break;
        }
        // When inflater.d() is false, no checksum is computed and success is false.
        result.d = false;
        break;
      case BlockType.Reserved:
        throw new NotSupportedException(ResourceCache.Lookup(596715683));
      default:
        throw new ZlibException(ResourceCache.Lookup(596715763));
    }
    return result;
  }

  /// <summary>
  /// Raw data has no header or trailer. Success is always true, and v is the inflater's return
  /// value as it stands, not reduced by offset.
  /// </summary>
  private BlockResult DecompressRaw(IList<byte> output, int offset, int end)
  {
    return new BlockResult()
    {
      v = this.inflater.d(output, offset, end - offset),
      d = true
    };
  }
}
