/*
 * Reads and writes a binary record laid out as a bit stream, keeping the raw payload bytes and a
 * DwgObjectList header next to the reader state inherited from BitStreamReader. Each Read method
 * decodes one value at the current bit position and moves the position past it, so fields must be
 * read in stream order. On the write side, WritePrefix, GetPaddedLength, ComputeCrc and
 * WriteSuffix emit fixed leading bytes, a byte length, a CRC and trailing bytes around what
 * subclasses produce in Write.
 */
using System;

#nullable disable

internal abstract class BinaryRecord8 : BitStreamReader
{
  private DwgObjectList header;
  private byte[] payload;

  public abstract void Write(BitWriter5 p0);

  protected BinaryRecord8(byte[] inputStream, DwgObjectList R13FileInfo, DimensionData props)
    : base(props)
  {
    this.SetPayload(inputStream);
    this.SetHeader(R13FileInfo);
    // Only this constructor sets the text encoding from props; records built with the public
    // constructor keep the base default encoding, which ReadText then uses.
    this.SetEncoding(props);
  }

  public BinaryRecord8(byte[] inputStream, DwgObjectList R13FileInfo)
  {
    this.SetPayload(inputStream);
    this.SetHeader(R13FileInfo);
  }

  protected DwgObjectList GetHeader()
  {
    return this.header;
  }

  protected void SetHeader(DwgObjectList value) => this.header = value;

  protected byte[] GetPayload()
  {
    return this.payload;
  }

  protected void SetPayload(byte[] value) => this.payload = value;

  public DwgObjectList HeaderInfo()
  {
    return this.GetHeader();
  }

  internal override int ReadInt()
  {
    // The codec is created fresh at the current position and its end offset becomes the new
    // position, so one call consumes exactly one variable-length value.
    BitStreamCodec source = new BitStreamCodec(this.GetStream(), this.GetPosition());
    int data = source.ReadVarInt();
    this.SetPosition(source.GetOffset());
    return data;
  }

  internal override int ReadCount()
  {
    HandleStreamReader2 source = new HandleStreamReader2(this.GetStream(), this.GetPosition());
    int data = source.ReadValue();
    this.SetPosition(source.GetOffset());
    return data;
  }

  internal override short ReadShort()
  {
    CompactShortCodec source = new CompactShortCodec(this.GetStream(), this.GetPosition());
    short num = source.ReadCompactShort();
    this.SetPosition(source.GetOffset());
    return num;
  }

  internal override string ReadText()
  {
    StringRecord source = new StringRecord(this.GetStream(), this.GetPosition(), this.GetEncoding());
    string str = source.ReadString();
    this.SetPosition(source.GetOffset());
    return str;
  }

  internal override bool ReadBit()
  {
    BitBuffer stream = this.GetStream();
    long position = this.GetPosition();
    this.SetPosition(position + 1L);
    // The position is advanced before indexing, but the bit returned is the one at the old
    // position.
    return stream[position];
  }

  protected void VerifyPayload()
  {
    byte[] headerBytes = pzy.HeaderBytes;
    // Throws when the payload's leading bytes differ from pzy.HeaderBytes.
    if (!ByteConverter.ContainsSequence(headerBytes, 0, this.GetPayload(), 0, headerBytes.Length))
      throw new Exception(ResourceStrings2.GetString(-923299104));
  }

  public virtual void WritePrefix(BitWriter5 virtualEncipherment)
  {
    foreach (byte num in pzy.HeaderBytes)
      this.reader.ccul(num);
  }

  public virtual long GetPaddedLength(BitWriter5 rSection)
  {
    long length = rSection.GetWrittenBits().GetBitLength();
    // Rounds the written bit count up to whole bytes: 13 bits give 2 bytes, and 16 bits give
    // exactly 2.
    long byteLength = length % 8L == 0L ? length / 8L : length / 8L + 1L;
    this.reader.__nc4400a5a91cc52a891dc203c(byteLength);
    return byteLength;
  }

  public virtual ushort ComputeCrc(BitWriter5 section, long r)
  {
    byte[] bytes = ByteConverter.ToByteArray(section.GetWrittenBits(), 0L);
    ushort crc = new Crc16Calculator().UpdateChecksum(bytes, 16L, r + 4L);
    // After the CRC is computed, the writer seeks to 128 + r * 8 + 31 (r = 10 gives 239) and
    // stores the CRC there as a 16-bit value.
    this.reader.ccub().SetPosition(128L + r * 8L + 32L - 1L);
    this.reader.__n0ce13f119607a5a4a1acf586((short) crc);
    return crc;
  }

  public virtual void WriteSuffix(BitWriter5 r)
  {
    foreach (byte num in pzy.devi)
      this.reader.ccul(num);
  }
}
