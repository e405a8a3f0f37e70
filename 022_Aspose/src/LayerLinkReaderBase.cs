/*
 * Reads a linked-layer resource block. CanLoad checks an 8-byte header of two big-endian ints
 * through the subclass's IsSupportedVersion. Load then reads the block length and parses link data
 * source records until at most 4 bytes of the block remain. Each record has a header, optional
 * descriptors and type-specific data, and external and embedded records end with extra fields
 * gated by the record's version. Subclasses decide which versions are supported and build the
 * concrete source and resource objects.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using System;
using System.Collections.Generic;

internal abstract class LayerLinkReaderBase : ILayerResourceLoader
{
  internal abstract bool IsSupportedVersion(int p0, int p1);

  internal abstract LinkDataSource CreateLinkDataSource(
    LinkDataSourceType p0,
    int p1,
    Guid p2,
    string p3,
    string p4,
    string p5);

  internal abstract LinkResource CreateEmptyLinkResource();

  internal abstract LinkResource CreateLinkResource(LinkDataSource[] p0);

  protected LayerLinkReaderBase()
  {
  }

  /// <summary>
  /// Advances the stream by up to 8 bytes and returns false on a short read without calling
  /// IsSupportedVersion.
  /// </summary>
  public bool CanLoad(StreamContainer streamContainer, int version)
  {
    bool flag = false;
    byte[] inArray = new byte[8];
    if (streamContainer.Read(inArray) == 8)
    {
      int p0 = BigEndianConverter.ReadInt32((IList<byte>) inArray, 0);
      int p1 = BigEndianConverter.ReadInt32((IList<byte>) inArray, 4);
      flag = this.IsSupportedVersion(p0, p1);
    }
    return flag;
  }

  public LayerResource Load(StreamContainer @this, int version)
  {
    // The seek is absolute, so the two header ints are expected at position 0 of the container
    // whatever CanLoad left behind.
    @this.Seek(8L, SeekOrigin.Begin);
    long num1 = PsdStringIO.ReadLengthByVersion(@this, version);
    if (num1 == 0L)
      return (LayerResource) this.CreateEmptyLinkResource();
    // The length field takes 4 bytes per version unit, so data starts at 8 + 4·version: version 1
    // gives 12, and version 2 with a length of 100 gives a start of 16 and an end (num3) of 116.
    long num2 = (long) (8 + 4 * version);
    long num3 = num2 + num1;
    List<LinkDataSource> linkDataSourceList = new List<LinkDataSource>();
    // At least one record is read, and trailing bytes of 4 or fewer are treated as the end of the
    // block rather than as another record.
    do
    {
      LinkDataSource linkDataSource = this.ReadLinkDataSource(@this, ref num2);
      linkDataSourceList.Add(linkDataSource);
      // If a record's parser stopped short of its declared end, skip forward to the next record;
      // there is never a backward seek after an overrun.
      if (num2 - @this.Position > 0L)
        @this.Seek(num2, SeekOrigin.Begin);
    }
    while (num3 - @this.Position > 4L);
    // Leaves the stream exactly at the end of the block, past any trailing padding.
    @this.Seek(num3, SeekOrigin.Begin);
    return (LayerResource) this.CreateLinkResource(linkDataSourceList.ToArray());
  }

  /// <summary>
  /// Moves offset to the end of this record: the 8-byte length field, plus the length itself, plus
  /// the padding PaddingCalculator.auoz returns for that length.
  /// </summary>
  internal LinkDataSource ReadLinkDataSource(StreamContainer streamContainer, ref long offset)
  {
    byte[] buffer = PsdStringIO.ReadBytes(streamContainer, 8L);
    long num1 = BigEndianConverter.ReadInt64(buffer, 0);
    offset += num1 + 8L + PaddingCalculator.auoz(num1);
    // Records declaring fewer than 10 bytes are rejected before any of their content is read.
    if (num1 < 10L)
      throw new PsdImageException(StringTable.DecodeString(2109657670));
    LinkDataSource linkDataSource = this.ReadLinkHeader(streamContainer);
    // This length is read for every type but is checked and used only by the embedded case below.
    buffer = PsdStringIO.ReadBytes(streamContainer, 8L);
    long dataLength = BigEndianConverter.ReadInt64(buffer, 0);
    // If the header alone reached the record end, the descriptors and type-specific data are not
    // read.
    if (streamContainer.Position < offset)
    {
      // A non-zero flag byte means a descriptor block follows.
      if (streamContainer.ReadByte() != 0)
        ReadObjectDescriptors(streamContainer, linkDataSource);
      LinkDataSourceType type = linkDataSource.Type;
      switch (type)
      {
        case LinkDataSourceType.liFE:
          ReadExternalData(streamContainer, (LiFeDataSource) linkDataSource);
          break;
        case LinkDataSourceType.liFD:
          // The embedded length must be non-negative and fit in the bytes left before the record
          // end; otherwise the record is rejected.
          if (dataLength < 0L || dataLength > offset - streamContainer.Position)
            throw new PsdImageException(StringTable.DecodeString(2109657670));
          ReadEmbeddedData(streamContainer, dataLength, (LiFdDataSource) linkDataSource);
          break;
        // This type only has 8 more bytes, which are read and discarded.
        case LinkDataSourceType.liFA:
          buffer = PsdStringIO.ReadBytes(streamContainer, 8L);
          BigEndianConverter.ReadInt64(buffer, 0);
          break;
        // Reached for any LinkDataSourceType value that the three cases above do not cover.
        default:
          throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109665649), string.Format(StringTable.DecodeString(2109668700), (object) type));
      }
    }
    return linkDataSource;
  }

  /// <summary>
  /// Here offset is a byte count, not a position: that many raw bytes become Data, followed by the
  /// common trailing fields.
  /// </summary>
  static void ReadEmbeddedData(
    StreamContainer streamContainer,
    long offset,
    LiFdDataSource dataSource)
  {
    dataSource.Data = PsdStringIO.ReadBytes(streamContainer, offset);
    LayerLinkReaderBase.ReadCommonData(streamContainer, (LinkDataSource) dataSource);
  }

  /// <summary>
  /// Reads a descriptor block unconditionally, even if one was already read after the record flag
  /// byte.
  /// </summary>
  static void ReadExternalData(StreamContainer streamContainer, LiFeDataSource dataSource)
  {
    int version = dataSource.Version;
    LayerLinkReaderBase.ReadObjectDescriptors(streamContainer, (LinkDataSource) dataSource);
    // Version 3 and later carry a 16-byte timestamp: a big-endian int year, single bytes for
    // month, day, hour and minute, and a double for seconds.
    if (version >= 3)
    {
      byte[] buffer = PsdStringIO.ReadBytes(streamContainer, 16L);
      int year = BigEndianConverter.ReadInt32((IList<byte>) buffer, 0);
      int month = (int) buffer[4];
      int day = (int) buffer[5];
      int hour = (int) buffer[6];
      int minute = (int) buffer[7];
      double second = BigEndianConverter.ReadDouble(buffer, 8);
      // Fractional seconds become milliseconds: 12.3456 keeps 12 whole seconds and adds
      // round(345.6) = 346 ms.
      double num = second - (double) (int) second;
      int num1 = (int) Math.Round(num * 1000.0);
      // A zero year means no timestamp, and Date is left untouched; any other invalid month, day
      // or time makes the DateTime constructor throw ArgumentOutOfRangeException.
      if (year != 0)
      {
        DateTime time = new DateTime(year, month, day, hour, minute, (int) second).AddMilliseconds(num1);
        dataSource.Date = time;
      }
    }
    byte[] buffer1 = PsdStringIO.ReadBytes(streamContainer, 8L);
    long fileSize = BigEndianConverter.ReadInt64(buffer1, 0);
    dataSource.FileSize = fileSize;
    LayerLinkReaderBase.ReadCommonData(streamContainer, (LinkDataSource) dataSource);
  }

  /// <summary>
  /// Fields are added cumulatively by version, so a version 6 source reads the child document id
  /// and asset modification time, then stops.
  /// </summary>
  static void ReadCommonData(StreamContainer streamContainer, LinkDataSource dataSource)
  {
    int version = dataSource.Version;
    if (version >= 5)
    {
      string childDocId = PsdStringIO.ReadSwappedUnicodeString(streamContainer);
      // A one-element char array holds '\0', so TrimEnd strips trailing NUL characters.
      char[] chArray = new char[1];
      dataSource.ChildDocId = childDocId.TrimEnd(chArray);
    }
    if (version >= 6)
    {
      byte[] buffer = PsdStringIO.ReadBytes(streamContainer, 8L);
      double num = BigEndianConverter.ReadDouble(buffer, 0);
      dataSource.AssetModTime = num;
    }
    if (version >= 7)
    {
      int num = streamContainer.ReadByte();
      // The locked state is true only when the byte is exactly 1; any other value, including end
      // of stream (-1), gives false.
      int int32 = Convert.ToInt32(num == 1);
      dataSource.AssetLockedState = int32 != 0;
    }
    if (version < 8)
      return;
    // Version 8 adds 4 raw bytes and a descriptor set, and both are stored on the source along
    // with its unique id and class id.
    byte[] buffer1 = PsdStringIO.ReadBytes(streamContainer, 4L);
    string uniqueId;
    ClassID classType;
    OSTypeStructure[] source = OSTypeStructuresRegistry.amxy(streamContainer, out uniqueId, out classType);
    dataSource.amwi(buffer1);
    dataSource.amwi(source);
    dataSource.amwk(uniqueId);
    dataSource.amwi(classType);
  }

  /// <summary>
  /// The descriptor block must begin with a big-endian version of 16, or parsing stops with a
  /// PsdImageException.
  /// </summary>
  static void ValidateDescriptorVersion(StreamContainer streamContainer)
  {
    int int32 = Convert.ToInt32(BigEndianConverter.ReadInt32((IList<byte>) PsdStringIO.ReadBytes(streamContainer, 4L), 0));
    if (int32 != 16)
      throw new PsdImageException(StringTable.DecodeString(2109657706));
  }

  static void ReadObjectDescriptors(StreamContainer streamContainer, LinkDataSource linkInfo)
  {
    LayerLinkReaderBase.ValidateDescriptorVersion(streamContainer);
    // The unique id and class id returned here are discarded; only the structures are passed to
    // the source.
    OSTypeStructure[] source = OSTypeStructuresRegistry.amxy(streamContainer, out string _, out ClassID _);
    foreach (OSTypeStructure objDescriptor in source)
      linkInfo.amwi(objDescriptor);
  }

  /// <summary>
  /// The first 8 header bytes hold a 4-character type tag and a big-endian version int; the fields
  /// that follow are read in stream order.
  /// </summary>
  LinkDataSource ReadLinkHeader(StreamContainer streamContainer)
  {
    byte[] buffer = PsdStringIO.ReadBytes(streamContainer, 8L);
    string source = PsdStringIO.DecodeText(buffer, 0, 4);
    int int32 = Convert.ToInt32(BigEndianConverter.ReadInt32((IList<byte>) buffer, 4));
    LinkDataSourceType type;
    try
    {
      // The tag must match an enum member name with exact case, because ignoreCase is false; a
      // failure is rethrown as PsdImageException with the original exception as inner.
      type = (LinkDataSourceType) Enum.Parse(typeof (LinkDataSourceType), source, false);
    }
    catch (Exception ex)
    {
      throw new PsdImageException(string.Format(StringTable.DecodeString(2109668700), (object) source), ex);
    }
    string fileId = PsdStringIO.ReadPascalStringNoPad(streamContainer);
    // The Pascal string must be in a GUID format Guid accepts, or its constructor throws
    // FormatException.
    Guid fileGuid = new Guid(fileId);
    string str = PsdStringIO.ReadSwappedUnicodeString(streamContainer);
    char[] chArray1 = new char[1];
    string filePath = str.TrimEnd(chArray1);
    buffer = PsdStringIO.ReadBytes(streamContainer, 8L);
    string id = PsdStringIO.DecodeText(buffer, 0, 4);
    char[] chArray2 = new char[1];
    string modTimeString = id.TrimEnd(chArray2);
    // The next 8 bytes are two 4-character text fields, each stripped of trailing NULs and passed
    // on as strings.
    string s = PsdStringIO.DecodeText(buffer, 4, 4);
    char[] chArray3 = new char[1];
    string locSize = s.TrimEnd(chArray3);
    LinkDataSource linkDataSource = this.CreateLinkDataSource(type, int32, fileGuid, filePath, modTimeString, locSize);
    return linkDataSource;
  }
}
