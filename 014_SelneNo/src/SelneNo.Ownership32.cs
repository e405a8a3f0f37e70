/*
 * Computes kerning from measured text widths, pairs a cell array with a style, and keeps
 * JSON-serializable page entries whose kind is decoded from a flag byte. The EMF handlers read a
 * record body after EmfRecordHandlerBase.ReadRecord has consumed the 8-byte type and size header,
 * and they replace the ref record with a typed subclass. Each handler writes its fields in the
 * same order it reads them. NamedEscapeHandler does not override WriteRecord, so writing it only
 * marks the context NotSupported.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using Newtonsoft.Json;

[Tag]
internal sealed class KerningCalculator
{
  public static int GetKerning(KerningMode fontSubstType,
    string initialStr, string prevStr, Font initialFont, Font prevFont)
  {
    // SymbolSubst measures the text, while OptimizeSize and NoSubst return 0. Any other mode
    // throws.
    switch (fontSubstType)
    {
      case KerningMode.SymbolSubst:
        return Kerning(initialStr, prevStr, initialFont, prevFont);

      case KerningMode.OptimizeSize:
      case KerningMode.NoSubst:
        return 0;
    }

    throw new ResourceException2(StringDecoder.DecodeString(312972107));
  }

  private static int Kerning(string initialStr, string prevStr, Font initialFont, Font prevFont)
  {
    // When the fonts differ, the method returns -1 without measuring.
    if (!initialFont.Equals(prevFont))
    {
      return -1;
    }

    var initialStrSize = BoundsHelper.MeasureTextBounds(initialStr, initialFont);
    var prevStrSize = BoundsHelper.MeasureTextBounds(prevStr, prevFont);
    var joinedStrSize = BoundsHelper.MeasureTextBounds(prevStr + initialStr, prevFont);
    // Kerning is the sum of the separate widths minus the joined width. For example, prev 10 and
    // initial 8 joined at 16 gives -(16 - 18) = 2.
    var dd = -(joinedStrSize.Width - (prevStrSize.Width + initialStrSize.Width));
    return dd;
  }
}

[Tag]
internal sealed class ItemBundle
{
  private FlaggedArray[] m_cells;
  private ScopeBinding m_style;

  public ItemBundle(FlaggedArray[] cells, ScopeBinding style)
  {
    m_cells = cells;
    m_style = style;
  }

  public FlaggedArray[] GetItems()
  {
    // This returns the same array that was passed in, not a copy.
    return m_cells;
  }

  public ScopeBinding GetOwner()
  {
    return m_style;
  }
}

/// <summary>
/// With OptIn, only the fields marked [JsonProperty] are serialized, including private ones.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class PageInfo2
{
  [JsonProperty]
  string id;
  [JsonProperty]
  string name;
  [JsonProperty]
  string title;
  [JsonProperty]
  int offset;
  [JsonProperty]
  int size;
  [JsonProperty]
  bool hasName;
  [JsonProperty]
  bool hasTitle;
  [JsonProperty]
  bool isIncluded;
  [JsonProperty]
  bool isPage;
  [JsonProperty]
  bool isThumbnail;

  public PageInfo2(int aOffset)
  {
    // Only the offset is set here. Strings stay null, size stays 0 and all flags stay false until
    // they are set.
    SetOffset(aOffset);
  }

  public string GetId()
  {
    return id;
  }

  internal void SetId(string value)
  {
    if (GetId() != value)
    {
      id = value;
    }
  }

  public string GetName()
  {
    return name;
  }

  internal void SetName(string value)
  {
    if (GetName() != value)
    {
      name = value;
    }
  }

  public string GetTitle()
  {
    return title;
  }

  internal void SetTitle(string value)
  {
    if (GetTitle() != value)
    {
      title = value;
    }
  }

  public int GetOffset()
  {
    return offset;
  }

  private void SetOffset(int value)
  {
    if (GetOffset() != value)
    {
      offset = value;
    }
  }

  public int GetSize()
  {
    return size;
  }

  internal void SetSize(int value)
  {
    if (GetSize() != value)
    {
      size = value;
    }
  }

  public bool GetHasName()
  {
    return hasName;
  }

  private void SetHasName(bool value)
  {
    if (GetHasName() != value)
    {
      hasName = value;
    }
  }

  public bool GetHasTitle()
  {
    return hasTitle;
  }

  private void SetHasTitle(bool value)
  {
    if (GetHasTitle() != value)
    {
      hasTitle = value;
    }
  }

  internal bool GetIsIncluded()
  {
    return isIncluded;
  }

  private void SetIsIncluded(bool value)
  {
    if (GetIsIncluded() != value)
    {
      isIncluded = value;
    }
  }

  internal bool GetIsPage()
  {
    return isPage;
  }

  private void SetIsPage(bool value)
  {
    if (GetIsPage() != value)
    {
      isPage = value;
    }
  }

  internal bool GetIsThumbnail()
  {
    return isThumbnail;
  }

  private void SetIsThumbnail(bool value)
  {
    if (GetIsThumbnail() != value)
    {
      isThumbnail = value;
    }
  }

  internal void ParseFlags(sbyte flagValue)
  {
    // flagValue is widened from sbyte with sign extension, so a negative value still has 0x80 set
    // after masking. For example, -128 & 0x80 = 128, which is greater than 0, so hasName is true.
    SetHasName((flagValue & 0x80) > 0);
    SetHasTitle((flagValue & 0x40) > 0);

    // The low two bits choose the kind: 0 or 3 means included, 1 means page and 2 means thumbnail.
    // For example, 0xC1 (-63) sets hasName, hasTitle and isPage. Flags are only ever set to true,
    // so a second call can leave several of them set.
    switch (flagValue & 0x03)
    {
      case 0:
      case 3:
        SetIsIncluded(true);
        break;
      case 1:
        SetIsPage(true);
        break;
      case 2:
        SetIsThumbnail(true);
        break;
    }
  }
}

internal sealed class ScaleViewportExtExHandler : EmfRecordHandlerBase
{
  public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
  {
    var metafileRecord = new EmfScaleViewportExtex(record);

    // The numerator and denominator are read for X and then for Y. WriteRecord uses the same
    // order.
    metafileRecord.XNum = reader.ReadInt32();
    metafileRecord.XDenom = reader.ReadInt32();
    metafileRecord.YNum = reader.ReadInt32();
    metafileRecord.YDenom = reader.ReadInt32();
    record = metafileRecord;

    return true;
  }

  public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
  {
    var metafileRecord = record as EmfScaleViewportExtex;

    writer.Write(metafileRecord.XNum);
    writer.Write(metafileRecord.XDenom);
    writer.Write(metafileRecord.YNum);
    writer.Write(metafileRecord.YDenom);
  }
}

internal sealed class TransparentBltHandler : EmfRecordHandlerBase
{
  public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
  {
    EmfTransparentBlt metafileRecord;

    // Subtracting 8 moves back to the record start, before the type and size ints. The DIB reader
    // uses this start together with Size to locate the bitmap.
    var start = reader.BaseStream.Position - 8;

    metafileRecord = new EmfTransparentBlt(record);

    metafileRecord.Bounds = RectangleIO.ReadRectangle(reader);
    metafileRecord.XDest = reader.ReadInt32();
    metafileRecord.YDest = reader.ReadInt32();
    metafileRecord.CxDest = reader.ReadInt32();
    metafileRecord.CyDest = reader.ReadInt32();

    metafileRecord.TransparentArgb32Color = ColorIO.ReadColor(reader);

    metafileRecord.XSrc = reader.ReadInt32();
    metafileRecord.YSrc = reader.ReadInt32();
    metafileRecord.XformSrc = MatrixIO.ReadMatrix(reader);
    metafileRecord.SrcBkArgb32Color = ColorIO.ReadColor(reader);
    metafileRecord.UsageSrc = (EmfDibColors)reader.ReadInt32();
    // These four values are not stored on the record. They are only passed to WmfDibRecord for
    // reading, and WriteRecord recomputes them from the bitmap.
    var cxSrc = reader.ReadInt32();
    var cySrc = reader.ReadInt32();
    var xSrc = reader.ReadInt32();
    var ySrc = reader.ReadInt32();
    metafileRecord.CxSrc = reader.ReadInt32();
    metafileRecord.CySrc = reader.ReadInt32();

    var dibSection = new WmfDibRecord(
        start,
        metafileRecord.Size,
        cxSrc,
        cySrc,
        xSrc,
        ySrc,
        (WmfColorUsageEnum)metafileRecord.UsageSrc);

    metafileRecord.SourceBitmap = dibSection.ReadBitmap(reader);

    record = metafileRecord;

    return true;
  }

  public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
  {
    var metafileRecord = record as EmfTransparentBlt;

    RectangleIO.WriteRectangle(writer, metafileRecord.Bounds);
    writer.Write(metafileRecord.XDest);
    writer.Write(metafileRecord.YDest);
    writer.Write(metafileRecord.CxDest);
    writer.Write(metafileRecord.CyDest);
    ColorIO.WriteColor(writer, metafileRecord.TransparentArgb32Color);
    writer.Write(metafileRecord.XSrc);
    writer.Write(metafileRecord.YSrc);
    MatrixIO.WriteMatrix(writer, metafileRecord.XformSrc);
    ColorIO.WriteColor(writer, metafileRecord.SrcBkArgb32Color);
    writer.Write((Int32)metafileRecord.UsageSrc);

    int cxSrc, cySrc, xSrc, ySrc;
    // The 6 * sizeof(int) covers the six ints still to be written before the bitmap. For example,
    // at position 92 the layout is computed for 8 + 92 + 24 = 124.
    WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + (6 * sizeof(int)), metafileRecord.SourceBitmap, out cxSrc, out cySrc, out xSrc, out ySrc);

    writer.Write(cxSrc);
    writer.Write(cySrc);
    writer.Write(xSrc);
    writer.Write(ySrc);
    writer.Write(metafileRecord.CxSrc);
    writer.Write(metafileRecord.CySrc);

    // The bitmap comes last, matching the read order.
    WmfDibRecord.WriteBitmap(writer, metafileRecord.SourceBitmap, cxSrc, xSrc);
  }
}

internal sealed class NamedEscapeHandler : EmfRecordHandlerBase
{
  public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
  {
    var metafileRecord = new EmfNamedEscape(record);

    metafileRecord.IEscape = (WmfMetafileEscapes)reader.ReadInt32();
    metafileRecord.CjDriver = reader.ReadInt32();
    metafileRecord.CjIn = reader.ReadInt32();

    // The 20 bytes are the 8-byte header plus the three int32s just read. The sum is checked in
    // long so that two large sizes cannot overflow. For example, with Size 100, available is 80,
    // and CjDriver 40 plus CjIn 50 gives 90, which throws.
    long available = (long)metafileRecord.Size - 20;
    if (metafileRecord.CjDriver < 0 || metafileRecord.CjIn < 0 ||
        (long)metafileRecord.CjDriver + metafileRecord.CjIn > available)
    {
      throw new InvalidDataException("Named escape data sizes exceed the record size.");
    }

    var data = reader.ReadBytes(metafileRecord.CjDriver);
    // The driver name bytes are decoded as UTF-16 little-endian.
    metafileRecord.DriverName = System.Text.Encoding.Unicode.GetString(data);

    metafileRecord.Data = reader.ReadBytes(metafileRecord.CjIn);

    record = metafileRecord;

    return true;
  }
}

internal abstract class EmfRecordHandlerBase : RecordSerializer<EmfRecord>
{
  public static EmfRecord ReadRecord(BinaryReader reader)
  {
    var record = new EmfRecord();

    // The type is read before the size. The returned bare EmfRecord is what the handlers wrap in
    // their typed subclasses.
    record.Type = (EmfRecordType)reader.ReadInt32();
    record.Size = reader.ReadInt32();
    return record;
  }

  public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
  {
    // Nothing is written here. Only the context is flagged, and handlers that write a body
    // override this method.
    context.Value = ContextState.NotSupported;
  }
}
