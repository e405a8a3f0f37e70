/*
 * Holds the fields of one packed block and writes them to a stream. Each setter stores a changed
 * value and calls SetCloseOnSave(true), while an equal value leaves the state alone. Save writes
 * three fixed bytes, then the four 16-bit edges, then four single-byte settings, then the payload.
 */
using System;
using System.IO;

internal sealed class PackedBlockSettings : SaveableImageBase
{
  private ushort left;
  private ushort top;
  private ushort right;
  private ushort bottom;
  private byte compression;
  private byte filter;
  private byte depth;
  private byte channels;
  /// <summary>
  /// The default payload is one byte long, so a new instance already meets SetPayload's non-empty
  /// rule.
  /// </summary>
  private byte[] payload = new byte[1]{ (byte) 32 };

  public PackedBlockSettings()
  {
  }

  /// <summary>
  /// Assigns every field directly, without SetPayload's checks and without calling SetCloseOnSave.
  /// </summary>
  public PackedBlockSettings(
    ushort left,
    ushort top,
    ushort right,
    ushort bottom,
    byte compression,
    byte filter,
    byte depth,
    byte channels,
    byte[] payload)
  {
    this.left = left;
    this.top = top;
    this.right = right;
    this.bottom = bottom;
    this.compression = compression;
    this.filter = filter;
    this.depth = depth;
    this.channels = channels;
    this.payload = payload;
  }

  public byte GetDepth()
  {
    return this.depth;
  }

  /// <summary>
  /// Returning early on an equal value keeps SetCloseOnSave from being called when nothing changes;
  /// the other setters follow the same pattern.
  /// </summary>
  public void SetDepth(byte value)
  {
    if (this.depth == value)
      return;
    this.depth = value;
    this.SetCloseOnSave(true);
  }

  public byte GetChannels()
  {
    return this.channels;
  }

  public void SetChannels(byte value)
  {
    if (this.channels == value)
      return;
    this.channels = value;
    this.SetCloseOnSave(true);
  }

  public byte GetCompression()
  {
    return this.compression;
  }

  public void SetCompression(byte value)
  {
    if (this.compression == value)
      return;
    this.compression = value;
    this.SetCloseOnSave(true);
  }

  public byte GetFilter()
  {
    return this.filter;
  }

  public void SetFilter(byte value)
  {
    if (this.filter == value)
      return;
    this.filter = value;
    this.SetCloseOnSave(true);
  }

  public ushort GetLeft()
  {
    return this.left;
  }

  public void SetLeft(ushort value)
  {
    if (this.left == value)
      return;
    this.left = value;
    this.SetCloseOnSave(true);
  }

  public ushort GetTop()
  {
    return this.top;
  }

  public void SetTop(ushort value)
  {
    if (this.top == value)
      return;
    this.top = value;
    this.SetCloseOnSave(true);
  }

  public ushort GetRight()
  {
    return this.right;
  }

  public void SetRight(ushort value)
  {
    if (this.right == value)
      return;
    this.right = value;
    this.SetCloseOnSave(true);
  }

  public ushort GetBottom()
  {
    return this.bottom;
  }

  public void SetBottom(ushort value)
  {
    if (this.bottom == value)
      return;
    this.bottom = value;
    this.SetCloseOnSave(true);
  }

  public byte[] GetPayload()
  {
    return this.payload;
  }

  public void SetPayload(byte[] value)
  {
    // Null and empty arrays are rejected before the comparison below.
    if (value == null)
      throw new ArgumentNullException(StringTable.DecodeString(2109621658));
    if (value.Length < 1)
      throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109621633), StringTable.DecodeString(2109621644));
    // This compares references, so a different array with equal contents still counts as a change.
    if (value == this.payload)
      return;
    this.payload = value;
    this.SetCloseOnSave(true);
  }

  public override void Save(Stream stream)
  {
    if (stream == null)
      throw new ArgumentNullException(StringTable.DecodeString(2109621716));
    stream.WriteByte((byte) 33);
    stream.WriteByte((byte) 1);
    stream.WriteByte((byte) 12);
    // Each ushort is written as 2 bytes in the machine's byte order, as BitConverter produces it.
    byte[] bytes2 = BitConverter.GetBytes(this.left);
    stream.Write(bytes2, 0, 2);
    byte[] bytes3 = BitConverter.GetBytes(this.top);
    stream.Write(bytes3, 0, 2);
    byte[] bytes4 = BitConverter.GetBytes(this.right);
    stream.Write(bytes4, 0, 2);
    byte[] bytes5 = BitConverter.GetBytes(this.bottom);
    stream.Write(bytes5, 0, 2);
    stream.WriteByte(this.compression);
    stream.WriteByte(this.filter);
    stream.WriteByte(this.depth);
    stream.WriteByte(this.channels);
    // The payload follows the 15 fixed bytes above (3 + 4×2 + 4) and is handed to the serializer
    // for CompressionMethod2.None.
    IStreamSerializer serializer = CompressionFactory.Create(CompressionMethod2.None);
    serializer.WriteBytes(this.payload, stream);
  }
}
