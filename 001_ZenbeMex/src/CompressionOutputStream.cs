/// <summary>
/// Write-only stream that pushes each written block through a CompressionStream codec and writes
/// what it produces to the wrapped stream, one OutputBuffer at a time. The constructor fixes the
/// codec mode: the one-argument form calls DeflateWithFlush, the level form calls InflateStep.
/// Close drains the codec with flush code 4, ends and releases it, then closes the wrapped stream.
/// </summary>
internal sealed class CompressionOutputStream : System.IO.Stream
{
  /// <summary>
  /// Flush code passed to every codec step in Write; starts at 0 and is the value
  /// Get/SetCompressionLevel read and write.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected internal int FlushMode;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected internal byte[] OutputBuffer;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected internal bool UseAlternateEncoder;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private System.IO.Stream baseStream;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected internal CompressionStream Codec = new CompressionStream();
  /// <summary>
  /// Write tells the codec that BufferSize bytes are free in OutputBuffer, so the two must stay
  /// equal; the buffer is allocated only in InitBuffers.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected internal int BufferSize = 4096;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected internal byte[] SingleByteBuffer = new byte[1];
  public CompressionOutputStream(System.IO.Stream stream)
  {
    InitBuffers();
    baseStream = stream;
    Codec.InitDefault();
    UseAlternateEncoder = false;
  }

  public CompressionOutputStream(System.IO.Stream stream, int level)
  {
    InitBuffers();
    baseStream = stream;
    Codec.InitDefaultLevel(level);
    UseAlternateEncoder = true;
  }

  private void InitBuffers()
  {
    FlushMode = 0;
    OutputBuffer = new byte[BufferSize];
  }

  public int GetCompressionLevel()
  {
    return FlushMode;
  }

  public void SetCompressionLevel(int mode)
  {
    FlushMode = mode;
  }

  public long GetTotalInput()
  {
    return Codec.TotalIn;
  }

  public long GetTotalOutput()
  {
    return Codec.TotalOut;
  }

  /// <summary>
  /// Only the low 8 bits are kept: 0x1FF is written as 0xFF.
  /// </summary>
  public void WriteSingleByte(int value)
  {
    SingleByteBuffer[0] = (byte) value;
    Write(SingleByteBuffer, 0, 1);
  }

  public override void WriteByte(byte value)
  {
    WriteSingleByte(value);
  }

  public override void Write(byte[] buffer, int offset, int count)
  {
    if (count == 0) { return; }
    // The whole array is copied, not just the range, so offset indexes the copy unchanged.
    byte[] copy = new byte[buffer.Length];
    System.Buffer.BlockCopy((System.Array) buffer, 0, (System.Array) copy, 0, buffer.Length);
    Codec.ecso = copy;
    Codec.ecsp = offset;
    Codec.InputAvailable = count;
    // Each pass resets the output window to the full buffer. The loop repeats while input remains
    // or the last pass filled the buffer: with 4096 free bytes, a pass that fills all 4096 leaves
    // OutputAvailable at 0 and forces another pass.
    do
    {
      Codec.ecss = OutputBuffer;
      Codec.ecst = 0;
      Codec.OutputAvailable = BufferSize;
      int status;
      if (UseAlternateEncoder)
      {
        status = Codec.InflateStep(FlushMode);
      }
      else
      {
        status = Codec.DeflateWithFlush(FlushMode);
      }
      // Status 0 and 1 count as success; any other value throws with the codec's message appended.
      if (status != 0 && status != 1)
      {
        throw new InflateException((UseAlternateEncoder ? StringTable.cgza(1247037584) : StringTable.cgza(1247139157)) + StringTable.cgza(1247466837) + Codec.Message);
      }
      baseStream.Write(OutputBuffer, 0, BufferSize - Codec.OutputAvailable);
    }
    while (Codec.InputAvailable > 0 || Codec.OutputAvailable == 0);
  }

  /// <summary>
  /// Same loop as Write but with flush code 4, empty output is not written, and an exception from
  /// Flush is swallowed.
  /// </summary>
  public void FinishCompression()
  {
    do
    {
      Codec.ecss = OutputBuffer;
      Codec.ecst = 0;
      Codec.OutputAvailable = BufferSize;
      int status;
      if (UseAlternateEncoder)
      {
        status = Codec.InflateStep(4);
      }
      else
      {
        status = Codec.DeflateWithFlush(4);
      }
      if (status != 1 && status != 0)
      {
        throw new InflateException((UseAlternateEncoder ? StringTable.cgza(1247037584) : StringTable.cgza(1247139157)) + StringTable.cgza(1247466837) + Codec.Message);
      }
      if (BufferSize - Codec.OutputAvailable > 0)
      {
        baseStream.Write(OutputBuffer, 0, BufferSize - Codec.OutputAvailable);
      }
    }
    while (Codec.InputAvailable > 0 || Codec.OutputAvailable == 0);
    try
    {
      Flush();
    }
    catch
    {
    }
  }

  /// <summary>
  /// Codec is set to null afterwards, so a later Write or FinishCompression throws
  /// NullReferenceException.
  /// </summary>
  public void EndCompression()
  {
    if (UseAlternateEncoder)
    {
      Codec.EndInflate();
    }
    else
    {
      Codec.FinishDeflate();
    }
    Codec.Release();
    Codec = null;
  }

  /// <summary>
  /// Errors while finishing are swallowed, but the finally block still ends the codec and closes
  /// the wrapped stream.
  /// </summary>
  public override void Close()
  {
    try
    {
      FinishCompression();
    }
    catch
    {
    }
    finally
    {
      EndCompression();
      baseStream.Close();
      baseStream = null;
    }
  }

  public override void Flush()
  {
    baseStream.Flush();
  }

  /// <summary>
  /// CanRead and CanSeek are false: Read returns 0, Seek, Length and Position report 0 and
  /// SetLength does nothing.
  /// </summary>
  public override int Read(byte[] buffer, int offset, int count)
  {
    return 0;
  }

  public override void SetLength(long value)
  {
  }

  public override long Seek(long offset, System.IO.SeekOrigin origin)
  {
    return 0L;
  }

  public override bool CanRead
  {
    get
    {
      return false;
    }
  }

  public override bool CanSeek
  {
    get
    {
      return false;
    }
  }

  public override bool CanWrite
  {
    get
    {
      return true;
    }
  }

  public override long Length
  {
    get
    {
      return 0L;
    }
  }

  public override long Position
  {
    get
    {
      return 0L;
    }
    set
    {
    }
  }
}
