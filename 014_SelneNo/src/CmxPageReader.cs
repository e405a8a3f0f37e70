/*
 * Walks a CMX page's record stream. Each record is a tag and a length. Container records are
 * recursed into, and other records go to ReadChunkBody. A separate file header locates packed,
 * compressed sections and a page body that CmxPageParser handles. The parser gets ReadListChunk as
 * its callback, so parsing a page re-enters this reader's record loop. Raster descriptors are
 * collected into a list through the IEncoder interface. Later, ReadRasterImage or ReadMask attach
 * pixel data, falling back to the last cached bitmap when no image is passed. Every method moves
 * or changes the shared StreamFilterState's position, byte order and filter state.
 */
using System;
using System.IO;

using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

#nullable disable
internal sealed partial class CmxPageReader : CmxRecordReader, IEncoder<System.Collections.Generic.List<CmxRasterImage>>
{
  /// <summary>
  /// Both constructors build this with ReadListChunk as the callback, so nested list records come
  /// back into this reader.
  /// </summary>
  private readonly CmxPageParser parser;
  /// <summary>
  /// Set only by the second constructor; with the parameterless one it stays null, and the parser
  /// is given null too.
  /// </summary>
  private readonly CmxPage page;

  public CmxPageReader()
  {
    this.parser = new CmxPageParser(new Action<StreamFilterState>(this.ReadListChunk), null);
  }

  public CmxPageReader(CmxPage page)
  {
    this.page = page;
    this.parser = new CmxPageParser(new Action<StreamFilterState>(this.ReadListChunk), page);
  }

  public static bool CanRead(Stream container) => FormatDetector.IsCmx(container);

  /// <summary>
  /// Reads records until the stream ends, a byte limit past the start is reached or a record fails;
  /// a limit of zero or less means no limit. From position 100 with limit 40, the loop stops once
  /// the position reaches 140, even if a record ran past it. Returns false only when ReadRecord
  /// fails.
  /// </summary>
  public bool SkipRecords(StreamFilterState blocks, long limit)
  {
    long num1 = limit > 0L ? blocks.GetStream().Position + limit : -1L;
    while (!StreamExtensions.IsAtEnd(blocks.GetStream()))
    {
      if (num1 >= 0L && blocks.GetStream().Position >= num1)
        break;
      if (!this.ReadRecord(blocks))
        return false;
    }
    return true;
  }

  void IEncoder<System.Collections.Generic.List<CmxRasterImage>>.Encode(StreamFilterState reader, System.Collections.Generic.List<CmxRasterImage> rasterImages)
  {
    this.AddRasterImage(reader, rasterImages);
  }

  void IEncoder<System.Collections.Generic.List<CmxRasterImage>>.EncodeWithQuality(
    StreamFilterState reader,
    System.Collections.Generic.List<CmxRasterImage> rasterImages,
    byte blockType,
    int blockLength)
  {
    // Only block type 1 carries a descriptor; other types read nothing from the stream.
    if ((int) blockType != 1)
      return;
    this.AddRasterImage(reader, rasterImages);
  }

  void IEncoder<System.Collections.Generic.List<CmxRasterImage>>.EncodeWithTag(
    StreamFilterState reader,
    System.Collections.Generic.List<CmxRasterImage> rasterImages,
    ushort type)
  {
  }

  /// <summary>
  /// Reads a four-byte tag and, except for the image tag, a four-byte length clamped to the bytes
  /// left. Container tags read a form type and recurse through SkipRecords over the rest; any other
  /// tag goes to ReadChunkBody. Returns false only when a container is too short or its contents
  /// fail.
  /// </summary>
  private bool ReadRecord(StreamFilterState reader)
  {
    // A false result from SkipZeroBytes counts as success here, not as a failed record.
    if (!this.SkipZeroBytes(reader))
      return true;
    uint num1 = reader.GetReader().ReadUInt32();
    // This tag has no length field; the image reader starts with the pending flag set, and no end
    // seek follows.
    if (num1 == 861424963U)
    {
      CmxRasterImageReader imageReader = new CmxRasterImageReader();
      reader.SetPending(true);
      imageReader.ReadImage(reader);
      return true;
    }
    long num2 = (long) reader.GetReader().ReadUInt32();
    long num3 = StreamExtensions.GetRemainingLength(reader.GetStream());
    // Keeps the end offset inside the stream: a declared length of 500 with 120 bytes left becomes
    // 120.
    if (num2 > num3)
      num2 = num3;
    long num4 = reader.GetStream().Position + num2;
    switch (num1)
    {
      case 1179011410:
      case 1481001298:
      case 1414744396:
        // A container must at least hold its four-byte form type.
        if (num2 < 4L)
          return false;
        num1 = reader.GetReader().ReadUInt32();
        // One form type selects big-endian; any other form type calls SetBigEndian with false.
        reader.GetReader().SetBigEndian(num1 == 1481786435U);
        long limit = num2 - 4L;
        if (!this.SkipRecords(reader, limit))
          return false;
        break;
      default:
        this.ReadChunkBody(reader, num1, num2);
        break;
    }
    // Moves to the end computed before the body was read, so the next record starts aligned
    // however much the body consumed.
    StreamExtensions.SeekForward(reader.GetStream(), num4);
    return true;
  }

  /// <summary>
  /// Parser callback. For the list tag with the expected list type, it runs SkipRecords over the
  /// contents and then seeks to the record end. Any other tag returns after eight or twelve bytes
  /// have been read, with no seek back.
  /// </summary>
  private void ReadListChunk(StreamFilterState reader)
  {
    if (!this.SkipZeroBytes(reader))
      return;
    uint num1 = reader.GetReader().ReadUInt32();
    uint num2 = reader.GetReader().ReadUInt32();
    long num3 = StreamExtensions.GetRemainingLength(reader.GetStream());
    if ((long) num2 > num3)
      num2 = (uint) num3;
    long num4 = reader.GetStream().Position + (long) num2;
    if (num1 != 1414744396U || reader.GetReader().ReadUInt32() != 1734438249U)
      return;
    // Subtracting 4 leaves out the list type just read; lengths under four are rejected first,
    // because num2 is unsigned and would wrap.
    if (num2 < 4U || !this.SkipRecords(reader, num2 - 4U))
      return;
    // Seeks only forward; if nested records ran past the end, the position stays where they
    // stopped.
    if (reader.GetStream().Position >= num4)
      return;
    reader.GetStream().Seek(num4, SeekOrigin.Begin);
  }

  /// <summary>
  /// Reads a fixed header of ASCII-digit fields and binary values that set byte order, color model,
  /// units and scale. It then follows two offsets, one to packed sections and one to the page body.
  /// int.Parse throws when a digit field is not numeric.
  /// </summary>
  private void ReadHeader(StreamFilterState reader)
  {
    reader.GetCache().SetFileId(reader.GetReader().ReadString(32));
    reader.GetCache().SetOperatingSystem(reader.GetReader().ReadString(16));
    // A value of 4 reverses byte order for the binary fields read after it.
    if (int.Parse(reader.GetReader().ReadString(4)) == 4)
      reader.GetReader().SetByteOrderReversed(true);
    switch (int.Parse(reader.GetReader().ReadString(2)))
    {
      case 2:
        reader.GetReader().SetColorModelType(ColorModelType.Size16);
        break;
      case 4:
        reader.GetReader().SetColorModelType(ColorModelType.Size32);
        break;
      default:
        reader.GetReader().SetColorModelType(ColorModelType.Default);
        break;
    }
    reader.GetCache().SetMajorVersion(int.Parse(reader.GetReader().ReadString(4)));
    reader.GetCache().SetMinorVersion(int.Parse(reader.GetReader().ReadString(4)));
    // Unit code 35 selects meters; any other value means inches.
    Units unit = reader.GetReader().ReadUInt16() == 35 ? Units.Meters : Units.Inches;
    float num1 = (float) reader.GetReader().ReadDouble();
    reader.GetReader().SetUnits(unit);
    reader.GetReader().SetScaleFactor(num1);
    reader.GetStream().Seek(12L, SeekOrigin.Current);
    uint num2 = reader.GetReader().ReadUInt32();
    // The middle one of three offsets, read and discarded.
    reader.GetReader().ReadUInt32();
    uint num4 = reader.GetReader().ReadUInt32();
    reader.GetCache().SetFlags(reader.GetReader().GetFlags());
    // All ones, which is -1 as an int, marks the packed sections as absent.
    if ((int) num4 != -1)
    {
      long position = reader.GetStream().Position;
      reader.GetStream().Seek((long) num4, SeekOrigin.Begin);
      if (reader.GetReader().IsPacked())
        this.ReadPackedSections(reader);
      reader.GetStream().Seek(position, SeekOrigin.Begin);
    }
    if (num2 != uint.MaxValue)
    {
      // With a filter installed by ReadPackedSections, the body is parsed through it and the
      // filter is reset; the earlier position is not restored.
      if (reader.HasFilter())
      {
        reader.SetActive(true);
        reader.GetStream().Seek((long) num2, SeekOrigin.Begin);
        this.parser.Parse(reader);
        reader.SetActive(false);
        reader.ResetFilter();
      }
      else
      {
        long position = reader.GetStream().Position;
        reader.GetStream().Seek((long) num2, SeekOrigin.Begin);
        this.parser.Parse(reader);
        reader.GetStream().Seek(position, SeekOrigin.Begin);
      }
    }
  }

  /// <summary>
  /// A section starting with the compression tag is inflated and installed as a filter; any other
  /// section is skipped by its length. It recurses while more than four bytes remain.
  /// </summary>
  private void ReadPackedSections(StreamFilterState reader)
  {
    if ((long) reader.GetReader().ReadInt32() == 1801675120L)
    {
      // The tag's own position, four bytes back, anchors the filter at the section start.
      long position = reader.GetStream().Position - 4L;
      MemoryStream memoryStream = this.Decompress(reader);
      reader.ApplyFilter(memoryStream, position);
    }
    else
      this.SkipSection(reader);
    if (reader.GetStream().Length - reader.GetStream().Position <= 4L)
      return;
    this.ReadPackedSections(reader);
  }

  private void SkipSection(StreamFilterState reader)
  {
    // Zero or negative lengths skip nothing; larger lengths are clamped to the bytes left.
    long num = (long) reader.GetReader().ReadInt32();
    if (num <= 0L)
      return;
    long length = reader.GetReader().BaseStream.Length - reader.GetReader().BaseStream.Position;
    if (num > length)
      num = length;
    reader.GetReader().BaseStream.Seek(num, SeekOrigin.Current);
  }

  /// <summary>
  /// Reads a length, an ignored value, a signature and two 16-bit values that must be 1 and 4, then
  /// inflates into a new MemoryStream in 1 KB chunks. Returns null on a mismatch.
  /// </summary>
  private MemoryStream Decompress(StreamFilterState reader)
  {
    long position1 = reader.GetStream().Position;
    int num1 = reader.GetReader().ReadInt32();
    reader.GetReader().ReadInt32();
    if (reader.GetReader().ReadInt32() != 1735282755)
      return (MemoryStream) null;
    if ((int) reader.GetReader().ReadInt16() != 1 || (int) reader.GetReader().ReadInt16() != 4)
      return (MemoryStream) null;
    // The end is measured from the length field: start 200 with length 1000 gives 1200, whatever
    // the decompressor read ahead.
    long num2 = position1 + (long) num1;
    MemoryStream memoryStream = new MemoryStream();
    byte[] buffer = new byte[1024];
    int count = 0;
    CompressionStream compressionStream = new CompressionStream(reader.GetStream(), CompressionDirection.Decompress);
    try
    {
      while ((count = ((Stream) compressionStream).Read(buffer, 0, buffer.Length)) > 0)
        memoryStream.Write(buffer, 0, count);
    }
    finally
    {
      ((IDisposable) compressionStream)?.Dispose();
    }
    // Rewound so the filter reads the inflated bytes from the start.
    memoryStream.Position = 0L;
    reader.GetStream().Position = num2;
    return memoryStream;
  }

  /// <summary>
  /// Reads twelve bytes in field order: Type, Compression, Size, CompressedSize.
  /// </summary>
  private void AddRasterImage(
    StreamFilterState reader,
    System.Collections.Generic.List<CmxRasterImage> rasterImages)
  {
    rasterImages.Add(new CmxRasterImage()
    {
      IsMask = false,
      Type = reader.GetReader().ReadUInt16(),
      Compression = reader.GetReader().ReadUInt16(),
      Size = reader.GetReader().ReadUInt32(),
      CompressedSize = reader.GetReader().ReadUInt32()
    });
  }

  /// <summary>
  /// When no image is given, the last cached bitmap is marked as a mask and given the current
  /// position and this reader. A locked state stops there; otherwise three bytes are skipped before
  /// the data is read.
  /// </summary>
  public void ReadMask(StreamFilterState reader, CmxRasterImage rasterImage)
  {
    if (reader.GetCache().Bitmaps() == null || 0 == reader.GetCache().Bitmaps().Count)
      return;
    if (rasterImage == null)
    {
      rasterImage = reader.GetCache().Bitmaps()[reader.GetCache().Bitmaps().Count - 1];
      rasterImage.IsMask = true;
      rasterImage.ImageDataAddress = reader.GetStream().Position;
      rasterImage.SetReader(reader);
      rasterImage.SetContext(this);
      if (reader.Locked)
        return;
    }
    reader.GetReader().BaseStream.Seek(3L, SeekOrigin.Current);
    this.ReadImageData(reader, rasterImage);
  }

  /// <summary>
  /// For the 32-size color model with image type 16, the data is a chain of blocks, each with a
  /// one-byte kind and a length from the block start. Kind 255 or length 0 ends the chain, and only
  /// kind 2 is read. A type-16 image under the default model reads nothing.
  /// </summary>
  public void ReadRasterImage(StreamFilterState reader, CmxRasterImage rasterImage)
  {
    if (reader.GetCache().Bitmaps() == null || 0 == reader.GetCache().Bitmaps().Count)
      return;
    if (rasterImage == null)
    {
      rasterImage = reader.GetCache().Bitmaps()[reader.GetCache().Bitmaps().Count - 1];
      rasterImage.ImageDataAddress = reader.GetStream().Position;
      rasterImage.SetReader(reader);
      rasterImage.SetContext(this);
      if (reader.Locked)
        return;
    }
    if (reader.GetReader().GetColorModelType() == ColorModelType.Size32 && 16 == (int) rasterImage.Type)
    {
      while (true)
      {
        long position = reader.GetStream().Position;
        byte num1 = reader.GetReader().ReadByte();
        if ((int) num1 == (int) byte.MaxValue)
          return;
        uint num2 = reader.GetReader().ReadUInt32();
        if (num2 == 0U)
          return;
        if ((int) num1 == 2)
          this.ReadImageData(reader, rasterImage);
        // A block at 500 with length 64 moves to 564, whatever ReadImageData consumed.
        reader.GetStream().Seek(position + (long) num2, SeekOrigin.Begin);
      }
    }
    else if (reader.GetReader().GetColorModelType() == ColorModelType.Size16 || 16 != (int) rasterImage.Type)
      this.ReadImageData(reader, rasterImage);
  }

  /// <summary>
  /// Branches on a two-byte signature. The first form's size includes a 14-byte header (2 + 4 + 8
  /// bytes), which is subtracted before passing it on. Any other signature reads nothing more.
  /// </summary>
  private void ReadImageData(StreamFilterState reader, CmxRasterImage rasterImage)
  {
    byte num1 = reader.GetReader().ReadByte();
    byte num2 = reader.GetReader().ReadByte();
    if (66 == (int) num1 && 77 == (int) num2)
    {
      uint z = reader.GetReader().ReadUInt32();
      if (z < 14U)
        return;
      reader.GetStream().Seek(8L, SeekOrigin.Current);
      this.ReadBitmapInfo(reader, z - 14U, rasterImage);
    }
    else
    {
      if (82 != (int) num1 || 73 != (int) num2)
        return;
      reader.GetStream().Seek(12L, SeekOrigin.Current);
      this.ReadRasterInfo(reader, rasterImage);
    }
  }

  private void ReadBitmapInfo(StreamFilterState reader, uint z, CmxRasterImage rasterImage)
  {
    if (40U != reader.GetReader().ReadUInt32())
      return;
    CmxRasterImage cmxRasterImage = rasterImage ?? reader.GetCache().Bitmaps()[reader.GetCache().Bitmaps().Count - 1];
    cmxRasterImage.Width = reader.GetReader().ReadUInt32();
    cmxRasterImage.Height = reader.GetReader().ReadUInt32();
    reader.GetStream().Seek(2L, SeekOrigin.Current);
    if ((int) reader.GetReader().ReadUInt16() != 1)
      return;
    reader.GetStream().Seek(4L, SeekOrigin.Current);
    uint num = reader.GetReader().ReadUInt32();
    if (num == 0U)
      return;
    // The data is the last num bytes of z: after the 24 bytes read here, 1064 and 1000 give a
    // 40-byte skip. An offset outside the stream reads nothing.
    long offset = (long) z - (long) num - 24L;
    long remaining = StreamExtensions.GetRemainingLength(reader.GetStream());
    if (offset < 0L || offset > remaining)
      return;
    reader.GetStream().Seek(offset, SeekOrigin.Current);
    int count = (int) Math.Min((long) num, remaining - offset);
    cmxRasterImage.RawData = reader.GetReader().ReadBytes(count);
  }

  /// <summary>
  /// Reads fixed fields and then a palette, but only for depths under 24 and color models other
  /// than 5 and 6. The raw data read is clamped to the bytes left.
  /// </summary>
  private void ReadRasterInfo(StreamFilterState reader, CmxRasterImage rasterImage)
  {
    if (rasterImage == null)
      rasterImage = reader.GetCache().Bitmaps()[reader.GetCache().Bitmaps().Count - 1];
    rasterImage.ColorModel = reader.GetReader().ReadUInt32();
    reader.GetStream().Seek(4L, SeekOrigin.Current);
    rasterImage.Width = reader.GetReader().ReadUInt32();
    rasterImage.Height = reader.GetReader().ReadUInt32();
    reader.GetStream().Seek(4L, SeekOrigin.Current);
    rasterImage.BitsPerPixel = reader.GetReader().ReadUInt32();
    rasterImage.BytesPerLine = reader.GetReader().ReadUInt32();
    uint num1 = reader.GetReader().ReadUInt32();
    reader.GetStream().Seek(32L, SeekOrigin.Current);
    if (rasterImage.BitsPerPixel < 24U && 5U != rasterImage.ColorModel && 6U != rasterImage.ColorModel)
    {
      reader.GetStream().Seek(2L, SeekOrigin.Current);
      ushort num2 = reader.GetReader().ReadUInt16();
      // ClampCount is given the entry count and 3, the bytes each entry below reads.
      this.ClampCount(reader, ref num2, 3);
      rasterImage.ColorPalette = new int[(int) num2];
      for (ushort index = 0; (int) index < (int) num2; ++index)
      {
        byte num3 = reader.GetReader().ReadByte();
        byte num4 = reader.GetReader().ReadByte();
        byte num5 = reader.GetReader().ReadByte();
        // Builds opaque ARGB with the first byte as blue: bytes 10, 20, 30 give 0xFF1E140A.
        rasterImage.ColorPalette[(int) index] = -16777216 | (int) num5 << 16 | (int) num4 << 8 | (int) num3;
      }
    }
    if (num1 == 0U)
      return;
    long remainingData = StreamExtensions.GetRemainingLength(reader.GetStream());
    int dataCount = (int) Math.Max(0L, Math.Min((long) num1, remainingData));
    rasterImage.RawData = reader.GetReader().ReadBytes(dataCount);
  }
}
