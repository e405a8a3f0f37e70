/*
 * A write-only stream that compresses the bytes written to it with a zlib codec and passes the
 * output to the wrapped stream in chunks of up to BufferSize bytes. The codec and output buffer
 * are created on the first non-empty Write and reused. When checksum calculation is on, written
 * bytes also feed a checksum calculator. Disposing finishes the codec, flushes, and then appends
 * the checksum and the low 32 bits of the total input length, four bytes each. Reading, seeking
 * and Position throw, while Length, SetLength and Flush pass through to the wrapped stream.
 */
using System;
using System.IO;
using ZenviNor.CadExceptions;

internal sealed class DeflateStreamWrapper : Stream
{
    protected internal byte[] OutputBuffer;
    protected internal Stream BaseStream;

    public DeflateStreamWrapper(Stream outputStream, int compressionlevel, bool calculateAdler, bool includeAdler)
    {
        BaseStream = outputStream;
        _includeAdler = includeAdler;
        _compressionLevel = compressionlevel;
        _calculateAdler = calculateAdler;
        // The calculator exists only when calculateAdler is true. Without it, GetChecksumValue
        // returns 0 and Write skips the checksum update.
        if (_calculateAdler)
            _checksumSource = new Crc32Calculator();
    }

    internal int GetChecksumValue()
    {
      return _checksumSource != null ? _checksumSource.GetValue() : 0;
    }

    private ZlibCodec InitializeDeflater() {
      if (_deflater == null) {
        _deflater = new ZlibCodec {
          PendingFlush = 0
        };
        // Init runs once, on first creation. If Write never gets data, no codec exists and
        // PostFlush returns at once without writing anything.
        _deflater.Init(_compressionLevel, _calculateAdler);
      }
      return _deflater;
    }

    private bool _calculateAdler;
    private int _compressionLevel;
    private bool _includeAdler;
    private Crc32Calculator _checksumSource;
    private ZlibCodec _deflater;
    private bool disposedValue;

    private byte[] PrepareBuffer() 
    {
      if (OutputBuffer == null) {
        // The buffer is allocated once at the current BufferSize, so changing BufferSize after the
        // first Write or PostFlush has no effect.
        OutputBuffer = new byte[BufferSize];
      }
      return OutputBuffer;
    }

    protected internal int BufferSize = 8192;

    public override bool CanRead
    {
        get { return false; }
    }

    public override bool CanSeek
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get { return BaseStream.CanWrite; }
    }

    public override void Flush() {
      BaseStream.Flush();
    }

    public override long Length
    {
        get { return BaseStream.Length; }
    }

    public override long Position
    {
        get
        {
            throw new NotSupportedException();
        }
        set { throw new NotSupportedException(); }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value) {
      BaseStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The checksum is updated before the zero-count check, but a zero count gives it no bytes.
        if (_checksumSource != null)
            _checksumSource.UpdateBytes(buffer, offset, count);
        if (count == 0)
            return;
        var dfl = this.InitializeDeflater();
        dfl.InputBuffer = buffer;
        dfl.InputPos = offset;
        dfl.InputRemaining = count;

        // Each pass resets the whole output buffer. The loop ends only when all input is consumed
        // and the codec left free space, because a completely filled buffer may mean more output
        // is still pending.
        do
        {
            dfl.OutputBuffer = this.PrepareBuffer();
            dfl.OutputPos = 0;
            dfl.OutputRemaining = this.OutputBuffer.Length;

            var num = dfl.Deflate(false);
            if (num != 0 && num != 1)
                throw new CompressorException("Not all input bytes were decompressed");
            // Only the filled part of the buffer is written, which is its length minus the space
            // the codec left.
            this.BaseStream.Write(this.OutputBuffer, 0, this.OutputBuffer.Length - dfl.OutputRemaining);
        } while (!(dfl.InputRemaining == 0 && dfl.OutputRemaining != 0));
    }

    /// <summary>
    /// The flag is set before the codec is finished, so a second Dispose call does nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // The flag is set before PostFlush runs, so if finishing throws, a later Dispose call
            // does not try again.
            disposedValue = true;

            if (disposing && BaseStream != null)
            {
                PostFlush();
            }
        }
    }

    private void PostFlush()
    {
      if (this._deflater == null)
        return;
      var dfl = this._deflater;
      int ret;
      do 
      {
        dfl.OutputBuffer = this.PrepareBuffer();
        dfl.OutputPos = 0;
        dfl.OutputRemaining = this.OutputBuffer.Length;

        ret = dfl.Deflate(true);
        if (ret != 1 && ret != 0)
        {
            throw new CompressorException("framework version is not currently supported");
        }

        if (this.OutputBuffer.Length - dfl.OutputRemaining > 0)
            this.BaseStream.Write(this.OutputBuffer, 0, this.OutputBuffer.Length - dfl.OutputRemaining);
      } while (dfl.InputRemaining != 0 || dfl.OutputRemaining == 0);
      this.Flush();
      if (this._calculateAdler)
      {
        var checksum = this._checksumSource.GetValue();
        // BitConverter writes the four bytes in the machine's byte order.
        this.BaseStream.Write(BitConverter.GetBytes(checksum), 0, 4);
        // Only the low 32 bits of the total length are kept. Example: 5,000,000,000 bytes are
        // stored as 705,032,704.
        var totalLength = (int) (this._checksumSource.GetTotalLength() & uint.MaxValue);
        this.BaseStream.Write(BitConverter.GetBytes(totalLength), 0, 4);
      }
    }
}
