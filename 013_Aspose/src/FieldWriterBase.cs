/*
 * Writes typed values as raw bytes to a DataSource while building binary tag fields. Each number
 * or array is turned into bytes by a virtual CopyToBytes overload and passed to oziFd. Scalar
 * writers wrap their value in a one-element array, so scalars and arrays share one conversion and
 * any subclass override of it. The base overloads use Buffer.BlockCopy, so bytes come out in the
 * machine's native order. Position reads and seeks, stream copying and extending the length all go
 * through the same DataSource.
 */
using System;
using System.Text;
using System.IO;
using Aspose.Drawing.Imaging;
using Aspose.Drawing.Imaging.Internal.ExStructures;

internal class FieldWriterBase : PixelFormatBase, IValueSource
{
  private readonly DataSource source;

  public FieldWriterBase(DataSource source) => this.source = source;

  [System.Runtime.CompilerServices.SpecialName]
  public object Produce() => this.source.Produce();

  public long GetPosition() => this.source.oziFd();

  /// <summary>
  /// SeekMode.Begin makes the position absolute from the start of the data.
  /// </summary>
  public void SetPosition(long position) => this.source.oziFd(position, SeekMode.Begin);

  /// <summary>
  /// MemoryStream.WriteTo copies the stream's whole contents whatever its Position, straight to the
  /// Stream from oziFd() and without any CopyToBytes conversion.
  /// </summary>
  public void WriteMemoryStream(MemoryStream stream) => stream.WriteTo((Stream) this.source.oziFd());

  public void WriteBytes(byte[] buffer, int offset, int count) => this.source.oziFd(buffer, offset, count);

  public void WriteBytes(byte[] buffer) => this.source.oziFd(buffer);

  public void WriteDouble(double value)
  {
    // Like the other scalar writers, the one-element array routes the value through the same
    // CopyToBytes overload as the array form.
    double[] values = new double[1]{ value };
    this.WriteDoubles(values);
  }

  public void WriteDoubles(double[] values)
  {
    // Eight bytes per double; an empty array writes an empty buffer.
    byte[] buffer = new byte[values.Length * 8];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteFloat(float value)
  {
    float[] values = new float[1]{ value };
    this.WriteFloats(values);
  }

  public void WriteFloats(float[] values)
  {
    byte[] buffer = new byte[values.Length * 4];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteUIntPair(Rational value)
  {
    Rational[] values = new Rational[1]{ value };
    this.WriteUIntPairs(values);
  }

  public void WriteIntPair(Wl value)
  {
    Wl[] values = new Wl[1]{ value };
    this.WriteIntPairs(values);
  }

  public void WriteUIntPairs(Rational[] values)
  {
    for (int index = 0; index < values.Length; ++index)
    {
      Rational rational = values[index];
      byte[] firstBytes = new byte[4];
      byte[] secondBytes = new byte[4];
      // Each half goes through the virtual uint[] overload rather than the Rational[] one; a null
      // entry still writes eight zero bytes, so the following values keep their offsets.
      if (rational != null)
      {
        this.CopyToBytes(new uint[1]{ rational.v() }, firstBytes);
        this.CopyToBytes(new uint[1]{ rational.d() }, secondBytes);
      }
      this.source.oziFd(firstBytes);
      this.source.oziFd(secondBytes);
    }
  }

  public void WriteIntPairs(Wl[] values)
  {
    for (int index = 0; index < values.Length; ++index)
    {
      Wl pair = values[index];
      byte[] firstBytes = new byte[4];
      byte[] secondBytes = new byte[4];
      // Same layout as WriteUIntPairs but via the int[] overload, so negative parts are written in
      // two's complement; a null entry writes eight zeros.
      if (pair != null)
      {
        this.CopyToBytes(new int[1]{ pair.v() }, firstBytes);
        this.CopyToBytes(new int[1]{ pair.d() }, secondBytes);
      }
      this.source.oziFd(firstBytes);
      this.source.oziFd(secondBytes);
    }
  }

  public void WriteSByte(sbyte value)
  {
    byte[] buffer = new byte[1]{ (byte) value };
    this.source.oziFd(buffer);
  }

  public void WriteSBytes(sbyte[] values)
  {
    byte[] buffer = new byte[values.Length];
    // BlockCopy reinterprets each sbyte as its raw byte, so -1 becomes 0xFF.
    Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, buffer.Length);
    this.source.oziFd(buffer);
  }

  public void WriteInts(int[] values)
  {
    byte[] buffer = new byte[values.Length * 4];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteShort(short value)
  {
    short[] values = new short[1]{ value };
    this.WriteShorts(values);
  }

  public void WriteShorts(short[] values)
  {
    byte[] buffer = new byte[values.Length * 2];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteInt(int value)
  {
    int[] values = new int[1]{ value };
    this.WriteInts(values);
  }

  public void WriteByte(byte value)
  {
    byte[] buffer = new byte[1]{ value };
    this.source.oziFd(buffer);
  }

  public void WriteUInt(uint value)
  {
    uint[] values = new uint[1]{ value };
    this.WriteUInts(values);
  }

  public void WriteUInts(uint[] values)
  {
    byte[] buffer = new byte[values.Length * 4];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteUShort(ushort value)
  {
    ushort[] values = new ushort[1]{ value };
    this.WriteUShorts(values);
  }

  public void WriteUShorts(ushort[] values)
  {
    byte[] buffer = new byte[values.Length * 2];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteLong(long value) => this.WriteLongs(new long[1]{ value });

  public void WriteLongs(long[] values)
  {
    byte[] buffer = new byte[values.Length * 8];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  public void WriteULong(ulong value) => this.WriteULongs(new ulong[1]{ value });

  public void WriteULongs(ulong[] values)
  {
    byte[] buffer = new byte[values.Length * 8];
    this.CopyToBytes(values, buffer);
    this.source.oziFd(buffer);
  }

  internal void AlignPosition()
  {
    // When the position from oziFd() lies past the length from oziFv(), the length grows by the
    // gap to equal the position. For example, position 120 and length 100 pass 100 + 20 = 120 to
    // oziFv. A position at or before the end changes nothing.
    DataSource dataSource = this.source;
    long position = dataSource.oziFd();
    long length = dataSource.oziFv();
    if (position <= length)
      return;
    dataSource.oziFv(dataSource.oziFv() + (position - length));
  }

  /// <summary>
  /// The casts keep only the low bits: WriteLongAsUInt(0x100000005) writes 5 and
  /// WriteULongAsUShort(70000) writes 4464; being virtual, a subclass may write a wider value
  /// instead.
  /// </summary>
  internal virtual void WriteLongAsUInt(long value) => this.WriteUInt((uint) value);

  internal virtual void WriteULongAsUInt(ulong value) => this.WriteUInt((uint) value);

  internal virtual void WriteULongAsUShort(ulong value) => this.WriteUShort((ushort) value);

  protected internal virtual void WriteHeader()
  {
    // Order matters: the third value is computed after the first two writes, so GetPosition()
    // already counts their four bytes; starting at position 0 it writes 4 plus ByteOrder().
    this.WriteUShort((ushort) this.ByteOrder());
    this.WriteShort((short) 42);
    this.WriteLongAsUInt(this.GetPosition() + (long) this.ByteOrder());
  }

  /// <summary>
  /// Each overload assumes buffer holds at least values.Length times the element size, which every
  /// caller above allocates exactly.
  /// </summary>
  protected virtual void CopyToBytes(int[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 4);

  protected virtual void CopyToBytes(Rational[] values, byte[] buffer)
  {
    for (int index = 0; index < values.Length; ++index)
    {
      // Each Rational fills an 8-byte slot, v() in the first four bytes and d() in the last four,
      // both taken from BitConverter in native order.
      Buffer.BlockCopy((Array) BitConverter.GetBytes(values[index].v()), 0, (Array) buffer, index * 8, 4);
      Buffer.BlockCopy((Array) BitConverter.GetBytes(values[index].d()), 0, (Array) buffer, index * 8 + 4, 4);
    }
  }

  protected virtual void CopyToBytes(uint[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 4);

  protected virtual void CopyToBytes(short[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 2);

  protected virtual void CopyToBytes(ushort[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 2);

  protected virtual void CopyToBytes(float[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 4);

  protected virtual void CopyToBytes(double[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 8);

  protected virtual void CopyToBytes(long[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 8);

  protected virtual void CopyToBytes(ulong[] values, byte[] buffer) => Buffer.BlockCopy((Array) values, 0, (Array) buffer, 0, values.Length * 8);
}
