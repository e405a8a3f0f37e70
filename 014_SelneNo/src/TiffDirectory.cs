/*
 * Collects TIFF tags for one image file directory and writes it. The constructors pass the given
 * tags, plus Exif, GPS and XMP tags from optional metadata, to one shared setup step.
 * WriteDirectory emits the entry count, the entries and the next-directory offset, then each
 * entry's out-of-line data. Because entries are written before their data, offsets are handed out
 * first and the data is written afterwards in the same order. EmbeddedTagsData writes a whole
 * nested directory as the data of one tag.
 */
using System;
using System.Collections.Generic;
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.Metadata;
using SelneNo.Xmp;
using Newtonsoft.Json;

internal sealed partial class TiffDirectory
{
  private readonly List<TiffDataType> tags = new List<TiffDataType>();

  public TiffDirectory(TiffDataType[] a, ImageMetadata b = default (ImageMetadata), bool c = false, bool g = false)
  {
    TiffDataType[] tiffDataTypeArray1 = (TiffDataType[]) null;
    TiffDataType[] tiffDataTypeArray2 = (TiffDataType[]) null;
    TiffDataType[] tiffDataTypeArray3 = (TiffDataType[]) null;
    // Without metadata, all three extra arrays stay null. Common Exif tags go into a copy of a, so
    // the caller's array is left as it was.
    if (b != null)
    {
      ExifData exifData = b.ExifData;
      if (exifData != null)
      {
        tiffDataTypeArray1 = exifData.ExifTags;
        tiffDataTypeArray2 = exifData.GPSTags;
        TiffDataType[] commonTags = exifData.CommonTags;
        if (commonTags != null && commonTags.Length != 0)
        {
          List<TiffDataType> list = new List<TiffDataType>((IEnumerable<TiffDataType>) a);
          this.byhs((IList<TiffDataType>) list, commonTags);
          a = list.ToArray();
        }
      }
      XmpPacketWrapper xmpData = b.XmpData;
      if (xmpData != null)
      {
        // The XMP packet becomes the only entry of its own array, as an undefined-type tag with
        // the XmlPacket id.
        SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType tiffUndefinedType = new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType(TiffTags.XmlPacket);
        tiffUndefinedType.Data = xmpData.cxnw();
        TiffDataType[] tiffDataTypeArray4 = new TiffDataType[1]{ (TiffDataType) tiffUndefinedType };
        tiffDataTypeArray3 = tiffDataTypeArray4;
      }
    }
    this.byhz(a, tiffDataTypeArray1, tiffDataTypeArray2, tiffDataTypeArray3, c, g);
  }

  public TiffDirectory(
    TiffDataType[] a,
    TiffDataType[] b = null,
    TiffDataType[] c = null,
    TiffDataType[] g = null,
    bool l = false,
    bool m = false)
  {
    this.byhz(a, b, c, g, l, m);
  }

  public int GetTagCount() => TiffDataType.cvqg(this.tags);

  public static bool IsExifTag(int a, bool b, bool c)
  {
    // Three ids always match. 34675 matches only when b is true, and 512 to 521 only when c is
    // true.
    return a == 34665 || a == 34853 || a == 700 || b && a == 34675 || c && a >= 512 && a <= 521;
  }

  /// <summary>
  /// Each incoming tag replaces the first entry with the same Id. Ids not in the list are ignored
  /// and nothing is added, and when a repeats an Id its last tag wins.
  /// </summary>
  public void UpdateTagsById(IList<TiffDataType> a)
  {
    foreach (TiffDataType tiffDataType in (IEnumerable<TiffDataType>) a)
    {
      for (int index = 0; index < this.tags.Count; ++index)
      {
        if ((int) this.tags[index].Id == (int) tiffDataType.Id)
        {
          this.tags[index] = tiffDataType;
          break;
        }
      }
    }
  }

  public long GetIfdSize(TiffLayout a)
  {
    int num = this.GetTagCount();
    // For example, with 12-byte entries, a 2-byte count and a 4-byte offset, 10 tags take 120 + 2
    // + 4 = 126 bytes.
    return (long) num * (long) a.TagSize + a.SizeOfIfdTagLength + a.SizeOfTagValue;
  }

  public void WriteDirectory(TiffStreamWriter a, long b, bool c)
  {
    ulong sizeOfTagValue = (ulong) a.SizeOfTagValue;
    // Rounds b up to a multiple of the value size. With size 4, 10 becomes 12, while 12 stays 12.
    long num = (long) (sizeOfTagValue - (ulong) (b % (long) sizeOfTagValue));
    if (num != (long) sizeOfTagValue)
      b += num;
    a.__n7d1c9a1d71684e3c859eb0ae((ulong) this.GetTagCount());
    long dataOffset = TiffDirectory.WriteTags(a, (IEnumerable<TiffDataType>) this.tags, b);
    // The next-directory offset is the end of this directory's data, or 0 when c is true.
    a.__n9a7bfe401a3a28d1903fa1d0(c ? 0L : dataOffset);
    // Data writing starts back at the aligned b, which WriteTags used as its first offset.
    a.Position = b;
    TiffDirectory.WriteTagsAdditionalData(a, this.tags);
    if (this.GetTagCount() == 0)
      return;
    a.cvpw();
  }

  private static long WriteTags(
    TiffStreamWriter a,
    IEnumerable<TiffDataType> b,
    long c)
  {
    foreach (TiffDataType tiffDataType in b)
    {
      // Only tags that cvqf accepts get an entry. Each is given the current data offset, which
      // then grows by the tag's aligned data size, so the result is the offset just past all the
      // data.
      if (TiffDataType.cvqf(tiffDataType))
      {
        tiffDataType.WriteTag(a, c);
        c += (long) tiffDataType.GetAlignedDataSize(a.SizeOfTagValue);
      }
    }
    return c;
  }

  private static void WriteTagsAdditionalData(TiffStreamWriter a, IEnumerable<TiffDataType> b)
  {
    foreach (TiffDataType tiffDataType in b)
    {
      // Uses the same filter and order as WriteTags, so the data follows the offsets handed out
      // there. cvqe runs with DataSize only after a tag reports writing some bytes.
      if (TiffDataType.cvqf(tiffDataType) && tiffDataType.WriteAdditionalData(a) > 0L)
        TiffDataType.cvqe(a, tiffDataType.DataSize);
    }
  }

  private sealed class TagIdMatcher
  {
    public ushort id;

    internal bool Matches(TiffDataType a) => (int) a.Id == (int) this.id;
  }

  [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
  private sealed class EmbeddedTagsData : TiffDataType
  {
    [JsonProperty]
    private TiffDataType[] embeddedTags;
    [JsonProperty]
    private uint dataSize;
    /// <summary>
    /// Counts the embedded tags that cvqf accepts, and only those are written.
    /// </summary>
    [JsonProperty]
    private uint validTagsCount;

    /// <summary>
    /// The size is the 4-byte-aligned data plus 12 bytes per entry, plus 8 when any tag is valid:
    /// the count, the next-directory offset and 2 bytes that keep the size a multiple of 4. For
    /// example, two tags of 6 bytes give 8 + 8 + 24 + 8 = 48. With no valid tags the size is 0.
    /// </summary>
    public EmbeddedTagsData(TiffDataType[] a, ushort b)
      : base(b)
    {
      this.embeddedTags = a;
      uint num = 0;
      foreach (TiffDataType embeddedTag in this.embeddedTags)
      {
        if (TiffDataType.cvqf(embeddedTag))
        {
          num += (uint) embeddedTag.GetAlignedDataSize((byte) 4);
          ++this.validTagsCount;
        }
      }
      uint val2 = num + 12U * this.validTagsCount;
      if (val2 > 0U)
        val2 += 8U;
      this.dataSize = val2;
    }

    /// <summary>
    /// The outer entry holds one Long, the 32-bit offset that WriteTagValueOrOffset writes.
    /// </summary>
    public override ulong Count => 1;

    public override ulong DataSize => (ulong) this.dataSize;

    public override TiffDataTypes TagType => TiffDataTypes.Long;

    /// <summary>
    /// Value, ReadData and CreateInstance all throw, so this tag can only be built and written.
    /// </summary>
    public override object Value
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public override ulong GetAdditionalDataSize(byte a) => (ulong) this.dataSize;

    public override long WriteAdditionalData(TiffStreamWriter a)
    {
      a.__n7d1c9a1d71684e3c859eb0ae((ulong) this.validTagsCount);
      // Data begins after the entries, the zero next-directory offset written below, which has
      // the width of a tag value, as in WriteDirectory, and a zero of the count's width. The
      // caller pads by DataSize, so the block must stay a multiple of 4.
      long dataOffset = a.Position + (long) a.TagSize * (long) this.validTagsCount + a.SizeOfTagValue + a.SizeOfIfdTagLength;
      TiffDirectory.WriteTags(a, (IEnumerable<TiffDataType>) this.embeddedTags, dataOffset);
      a.__n9a7bfe401a3a28d1903fa1d0(0L);
      a.__n7d1c9a1d71684e3c859eb0ae(0UL);
      TiffDirectory.WriteTagsAdditionalData(a, (IEnumerable<TiffDataType>) this.embeddedTags);
      // Zero bytes fill any gap between dataSize and the aligned size, and the aligned size is
      // returned as the number of bytes written.
      ulong alignedDataSize = this.GetAlignedDataSize(a.SizeOfTagValue);
      long num2 = (long) (alignedDataSize - (ulong) this.dataSize);
      if (num2 > 0L)
        a.Write(new byte[num2]);
      return (long) alignedDataSize;
    }

    protected override void ReadData(TiffStreamReader a, long b, long c)
    {
      throw new NotSupportedException();
    }

    protected override void WriteTagValueOrOffset(TiffStreamWriter a, long b)
    {
      // The offset is cast to uint, which keeps its low 32 bits.
      a.__n9a7bfe401a3a28d1903fa1d0((uint) b);
    }

    protected override TiffDataType CreateInstance() => throw new NotSupportedException();
  }
}
