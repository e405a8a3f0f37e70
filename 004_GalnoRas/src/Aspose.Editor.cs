/*
 * Supports a text-and-style editor: it finds slide objects around a tracked text portion, writes
 * font-face CSS rules, reads or strips APE tags in an audio stream, ranks CSS selector
 * specificity, holds file data and blends colors. These parts share no state with each other. The
 * tag reader is the one with an order of calls: its validity check scans the stream and fills in
 * the tag size, item count, flags and item start. Reading items or removing the tag depends on
 * those fields, so both of those methods run the check first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;

internal static class NodeLocator
{
  /// <summary>
  /// Chooses what to return from the label type. None gives null. Portion inserts a new empty
  /// portion. Shape and Chart return the tracker's component cast to that type. Any other value
  /// throws ArgumentOutOfRangeException.
  /// </summary>
  internal static object GetNodeByLabel(PortionTracker a_1, LabelType labelType)
  {
    switch (labelType)
    {
      case LabelType.None:
        return null;
      case LabelType.Portion:
        return NodeLocator.InsertEmptyPortion(a_1);
      case LabelType.Shape:
        return NodeLocator.GetAutoShape(a_1);
      case LabelType.Chart:
        return NodeLocator.GetChart(a_1);
      default:
        throw new ArgumentOutOfRangeException(nameof (labelType));
    }
  }

  /// <summary>
  /// Copies the tracked portion through the Portion copy constructor, so the copy starts with the
  /// same settings. It then blanks the text and inserts the copy at the tracked portion's index,
  /// which puts it just before that portion in the paragraph.
  /// </summary>
  private static PortionTracker InsertEmptyPortion(PortionTracker a_1)
  {
    Aspose.Slides.IPortion iportion = new Aspose.Slides.Portion((Aspose.Slides.Portion) a_1.GetPortion2());
    iportion.Text = string.Empty;
    int index = NodeLocator.GetPortionIndex(a_1);
    a_1.GetCurrentParagraph().Portions.Insert(index, iportion);
    return new PortionTracker(iportion, a_1);
  }

  private static Aspose.Slides.IAutoShape GetAutoShape(PortionTracker a_1)
  {
    return (Aspose.Slides.IAutoShape) a_1.GetComponent();
  }

  private static Aspose.Slides.Charts.IChart GetChart(PortionTracker a_1)
  {
    // A chart title and a chart series can both lead to their chart. Any component that is neither
    // fails the cast to IChartSeries with InvalidCastException.
    Aspose.Slides.Charts.IChartTitle title = a_1.GetComponent() as Aspose.Slides.Charts.IChartTitle;
    if (title != null)
      return ((Aspose.Slides.Charts.IChartComponent) title).Chart;
    return ((Aspose.Slides.Charts.IChartSeries) a_1.GetComponent()).Chart;
  }

  internal static int GetPortionIndex(PortionTracker a_1)
  {
    return TextIndexHelper.IndexOfPortion(a_1.GetPortion2(), a_1.GetCurrentParagraph());
  }

  internal static int GetParagraphIndex(PortionTracker a_1)
  {
    // A tracker without a paragraph collection reports index 0 rather than searching.
    if (a_1.GetParagraphs() == null)
      return 0;
    return TextIndexHelper.IndexOfParagraph(a_1.GetCurrentParagraph(), a_1.GetParagraphs());
  }

  internal static PortionTracker WrapWithoutPortion(PortionTracker a_1)
  {
    if (a_1 == null)
      return null;
    return new PortionTracker((Aspose.Slides.IPortion) null, a_1);
  }

  internal static Aspose.Slides.IRow GetRowOfCell(PortionTracker a_1)
  {
    Aspose.Slides.ICell cell = a_1.GetComponent() as Aspose.Slides.ICell;
    if (cell == null)
      return null;
    // Returns a row only for a cell that begins in the first column. Cells further right give
    // null.
    return cell.FirstColumnIndex == 0 ? cell.FirstRow : null;
  }

  internal static Aspose.Slides.IRow GetAdjacentRow(PortionTracker a_1, bool a_2)
  {
    Aspose.Slides.ICell cell = NodeLocator.GetCell(a_1);
    if (cell == null)
      return null;
    int firstColumnIndex = cell.FirstColumnIndex;
    // flag1 means the cell starts in the first column, and flag2 means its span reaches the last
    // column. For example, a cell at column 1 with ColSpan 2 in a 3-column table ends at the last
    // column, since 1 + 2 == 3.
    bool flag1 = firstColumnIndex == 0;
    bool flag2 = firstColumnIndex + cell.ColSpan == cell.Table.Columns.Count;
    // With a_2 set, a cell that covers the whole width returns its own row. Otherwise a
    // first-column cell returns the row above it, or null in row 0. A last-column cell returns its
    // own row, and a cell in the middle returns null.
    if (a_2 & flag1 & flag2)
      return cell.FirstRow;
    if (flag1)
    {
      int firstRowIndex = cell.FirstRowIndex;
      if (firstRowIndex == 0)
        return null;
      return cell.Table.Rows[firstRowIndex - 1];
    }
    if (flag2)
      return cell.FirstRow;
    return null;
  }

  internal static Aspose.Slides.ICell GetCell(PortionTracker a_1)
  {
    return a_1.GetComponent() as Aspose.Slides.ICell;
  }

  internal static Aspose.Slides.ITable GetTable(PortionTracker a_1)
  {
    Aspose.Slides.ICell iCell = NodeLocator.GetCell(a_1);
    if (iCell == null)
      return null;
    return iCell.Table;
  }
}
internal sealed partial class FontFaceRule3 : FontFaceDefinition
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly List<FontFaceRule3.FontSourceList> sources;

  public FontFaceRule3()
  {
    this.sources = new List<FontFaceRule3.FontSourceList>();
  }

  public List<FontFaceRule3.FontSourceList> GetSources()
  {
    return this.sources;
  }

  [SpecialName]
  public override bool IsValid()
  {
    // The rule counts as valid only when it has a non-blank family name and at least one source
    // list.
    if (TextDirectionAlt.IsNullOrWhiteSpace(this.GetFamilyName()))
      return false;
    return !SequenceUtilities.IsNullOrEmpty<FontFaceRule3.FontSourceList>(this.sources);
  }

  public override string ToCssString(IStringAttributes a)
  {
    // The builder comes from a pool, and the writer is disposed in the finally block even if
    // writing throws. The builder goes back to the pool only after its text has been taken out.
    StringBuilder builder = StringBuilderPool.Acquire();
    StringWriter stringWriter = new StringWriter(builder);
    try
    {
      this.WriteCss(a, stringWriter);
    }
    finally
    {
      stringWriter.Dispose();
    }
    return StringBuilderPool.GetStringAndRelease(builder);
  }

  public override void WriteCss(IStringAttributes a, TextWriter b)
  {
    // When formatting is preserved, each line is indented with CountLinks() - 1 tabs. For example,
    // a count of 3 gives two tabs. Otherwise there is no indent and no line breaks.
    string str = a.GetIsPreserved() ? new string('\t', this.CountLinks() - 1) : string.Empty;
    b.Write(str);
    b.Write(this.GetRuleName());
    b.Write(" { ");
    if (a.GetIsPreserved())
      b.WriteLine();
    if (!TextDirectionAlt.IsNullOrWhiteSpace(this.GetFamilyName()))
    {
      b.Write(str);
      HtmlSerializer.WriteCssDeclaration("font-family", HtmlSerializer.Enquote(this.GetFamilyName(), a.GetClosingQuote()), a, b);
    }
    foreach (FontFaceRule3.FontSourceList source in this.sources)
    {
      b.Write(str);
      // A source list with no items writes nothing after its indent.
      if (SequenceUtilities.IsNullOrEmpty<FontFaceRule3.FontSourceList.FontSource>(source.GetItems()))
        continue;
      if (a.GetIsPreserved())
        b.Write('\t');
      b.Write("src");
      b.Write(": ");
      // Writes every item except the last followed by ", ", then the last one alone. Two sources
      // produce "src: x, y; ".
      for (int index = 0; index < source.GetItems().Count - 1; index++)
      {
        ((ICssValue) source.GetItems()[index]).WriteCss(a, b);
        b.Write(", ");
      }
      ((ICssValue) source.GetItems()[source.GetItems().Count - 1]).WriteCss(a, b);
      b.Write("; ");
      if (a.GetIsPreserved())
        b.WriteLine();
    }
    // Each descriptor below is written only when it is not at its default value. Unicode ranges
    // are written only when present.
    FontVariant2 fontVariant = this.GetFontSource();
    if (!fontVariant.IsDefault())
    {
      b.Write(str);
      fontVariant = this.GetFontSource();
      fontVariant.WriteCss(a, b);
    }
    FontStretch fontStretch = this.GetFontDescriptor();
    if (!fontStretch.IsDefault())
    {
      b.Write(str);
      fontStretch = this.GetFontDescriptor();
      fontStretch.WriteCss(a, b);
    }
    FontWeight2 fontWeight = this.GetFontSrc();
    if (!fontWeight.IsDefault())
    {
      b.Write(str);
      fontWeight = this.GetFontSrc();
      fontWeight.WriteCss(a, b);
    }
    FontStyleValue fontStyle = this.GetFontFormat();
    if (!fontStyle.IsDefault())
    {
      b.Write(str);
      fontStyle = this.GetFontFormat();
      fontStyle.WriteCss(a, b);
    }
    if (this.GetUnicodeRanges() != null)
    {
      b.Write(str);
      this.GetUnicodeRanges().WriteCss(a, b);
    }
    b.Write(str);
    b.Write("}");
  }

  internal sealed partial class FontSourceList
  {
    /// <summary>
    /// Holds the alternatives of one src declaration, in the order they are written out.
    /// </summary>
    private readonly List<FontFaceRule3.FontSourceList.FontSource> items;

    public FontSourceList()
    {
      this.items = new List<FontFaceRule3.FontSourceList.FontSource>();
    }

    internal sealed partial class FontResourceSource : FontFaceRule3.FontSourceList.FontSource, ICssValue
    {
      private readonly string fontName;
      private readonly GalnoRas.Editor.HtmlCss.Resources.Fonts.FontResourceBase resource;
      private readonly GalnoRas.Editor.HtmlCss.Resources.Fonts.FontType fontType;

      private FontResourceSource(
        string a,
        GalnoRas.Editor.HtmlCss.Resources.Fonts.FontResourceBase b,
        GalnoRas.Editor.HtmlCss.Resources.Fonts.FontType c)
      {
        this.fontName = a;
        this.resource = b;
        this.fontType = c;
      }
    }

    internal sealed partial class LocalFontSource : FontFaceRule3.FontSourceList.FontSource, ICssValue
    {
      private readonly string familyName;

      internal LocalFontSource(string familyName)
      {
        // Rejects a null, empty or whitespace family name with ArgumentException, so a local
        // source always has a usable name.
        if (TextDirectionAlt.IsNullOrWhiteSpace(familyName))
          throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Family name"), nameof (familyName));
        this.familyName = familyName;
      }
    }
  }
}
/// <summary>
/// Reads the APEv2 tag of an audio stream, found either at the end of the stream or at its start.
/// It can also remove the whole tag from the stream.
/// </summary>
internal sealed class ApeTagReader : ByteOrderedReader, IApeMetadata, IAtomContainer
{
  /// <summary>
  /// itemCount, flags, tagSize and itemsOffset are filled in by TryReadHeader. They stay valid only
  /// until the next validity check.
  /// </summary>
  private int itemCount;
  private int flags;
  private uint tagSize;
  private long itemsOffset;
  private static readonly Encoding encoding = new UTF8Encoding();

  [SpecialName]
  public MetadataType Kind()
  {
    return MetadataType.ApeV2;
  }

  public bool IsValid()
  {
    // An APE footer sits just before an ID3v1 tag when one exists, and otherwise in the last 32
    // bytes of the stream. If neither position holds a valid block, the start of the stream is
    // tried for a leading header.
    Id3Detector id3Detector = new Id3Detector(this.GetConverter());
    long offset = id3Detector.GetId3v1Offset(this.ActiveStream());
    if (offset > 0L)
      this.ActiveStream().Seek(offset - 32L, SeekOrigin.Begin);
    else
      this.ActiveStream().Seek(-32L, SeekOrigin.End);
    if (this.TryReadHeader())
      return true;
    this.ActiveStream().Seek(0L, SeekOrigin.Begin);
    return this.TryReadHeader();
  }

  public ApePackage ReadPackage()
  {
    if (!this.IsValid())
      return null;
    // Reading stops after the declared item count or at the end of the stream, whichever comes
    // first. A short stream therefore yields fewer items instead of reading past its end.
    this.ActiveStream().Seek(this.itemsOffset, SeekOrigin.Begin);
    List<MetadataTag> tagList = new List<MetadataTag>();
    int num = 0;
    while (num < this.itemCount && this.ActiveStream().Position < this.ActiveStream().Length)
    {
      MetadataTag item = this.ReadItem();
      tagList.Add(item);
      ++num;
    }
    return new ApePackage(tagList.ToArray());
  }

  /// <summary>
  /// Has an empty body, so calling it leaves the stream unchanged.
  /// </summary>
  public void SetPackage(ApePackage packageData)
  {
  }

  public void Reset()
  {
    if (!this.IsValid())
      return;
    long start = this.itemsOffset;
    uint maxLength = this.tagSize;
    // Bit 31 marks a tag that carries a header, and bit 29 marks that the block just read was the
    // header itself. In either case the 32-byte header sits just before the items. The start
    // therefore moves back 32 bytes and the length grows by 32, so the header is removed as well.
    if ((this.flags & int.MinValue) != 0 || (this.flags & 536870912) != 0)
    {
      start -= 32L;
      maxLength += 32U;
    }
    this.GetConverter().RemoveBytes(this.ActiveStream(), start, maxLength);
  }

  private MetadataTag ReadItem()
  {
    // An item is laid out as the value size, the item flags, a zero-terminated key and then the
    // value bytes.
    int valueSize = this.GetConverter().ReadInt(this.ActiveStream(), 4);
    int itemFlags = this.GetConverter().ReadInt(this.ActiveStream(), 4);
    List<byte> byteList = new List<byte>();
    while (this.ActiveStream().Position < this.ActiveStream().Length)
    {
      byte value = (byte) this.ActiveStream().ReadByte();
      if (value != 0)
        byteList.Add(value);
      else
        break;
    }
    // Keys are lowercased with the invariant culture, so later comparisons such as "track" ignore
    // case.
    string key = this.GetConverter().GetKeyText(byteList.ToArray()).ToLower(CultureInfo.InvariantCulture);
    long remaining = this.ActiveStream().Length - this.ActiveStream().Position;
    // Rejects a negative size or one larger than the bytes left in the stream, before any buffer
    // is allocated for the value.
    if (valueSize < 0 || valueSize > remaining)
      throw new InvalidDataException("APE item value size exceeds the available data.");
    byte[] byteArray = this.GetConverter().ReadBytes(this.ActiveStream(), valueSize);
    if (this.IsBinary(itemFlags))
      return new ApeBinaryItem(valueSize, itemFlags, key, byteArray);
    string text = this.GetConverter().GetText(byteArray);
    int trackNumber;
    // NumberStyles.None accepts only plain digits. A track value such as "3/12" fails to parse and
    // is stored as an ordinary text entry.
    if (key == "track" && int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out trackNumber))
      return new TaggedPropertyEntry(valueSize, itemFlags, key, byteArray, trackNumber);
    return new TextPropertyEntry(valueSize, itemFlags, key, byteArray, text);
  }

  private bool TryReadHeader()
  {
    // The 32-byte block holds the "APETAGEX" marker, the version, the tag size, the item count,
    // the flags and 8 reserved bytes. Only versions 1000 and 2000 are accepted.
    if (this.GetConverter().ReadAscii(this.ActiveStream(), 8) != "APETAGEX")
      return false;
    int version = this.GetConverter().ReadInt(this.ActiveStream(), 4);
    if (version != 1000)
    {
      if (version != 2000)
        return false;
    }
    this.tagSize = this.GetConverter().ReadUInt(this.ActiveStream(), 4);
    this.itemCount = this.GetConverter().ReadInt(this.ActiveStream(), 4);
    this.flags = this.GetConverter().ReadInt(this.ActiveStream(), 4);
    if (!this.IsReservedEmpty())
      return false;
    // After a header, the items follow at once. After a footer, the stream sits at the end of the
    // tag, and the tag size covers the items plus the footer. For example, a footer ending at 1000
    // with a size of 232 puts the items at 768.
    if ((this.flags & 536870912) != 0)
    {
      this.itemsOffset = this.ActiveStream().Position;
    }
    else
    {
      Stream stream = this.ActiveStream();
      this.itemsOffset = stream.Position - this.tagSize;
    }
    return true;
  }

  private bool IsReservedEmpty()
  {
    // Accepts the block only if all 8 reserved bytes are zero. The first non-zero byte ends the
    // loop.
    byte[] byteArray = this.GetConverter().ReadBytes(this.ActiveStream(), 8);
    bool flag = true;
    int index = 0;
    while (index < byteArray.Length)
    {
      if (byteArray[index] != 0)
      {
        flag = false;
        break;
      }
      ++index;
    }
    return flag;
  }

  private bool IsBinary(int flags)
  {
    // Bits 1 and 2 of the item flags give the value kind. Only kind 1 is treated as binary, and
    // every other kind is decoded as text.
    return (flags >> 1 & 3) == 1;
  }
}
/// <summary>
/// The four count bytes overlap packedValue. Comparing or adding the single uint therefore acts on
/// all four counts at once.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1, CharSet = CharSet.Unicode)]
internal struct Specificity : IEquatable<Specificity>, IComparable<Specificity>
{
  [FieldOffset(0)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte tagCount;
  [FieldOffset(1)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte classCount;
  [FieldOffset(2)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte idCount;
  [FieldOffset(3)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte inlineCount;
  [FieldOffset(0)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly uint packedValue;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Specificity Zero = new Specificity(0U);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Specificity ElementSelector = new Specificity(0, 0, 0, 1);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Specificity ClassSelector = new Specificity(0, 0, 1, 0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Specificity IdSelector = new Specificity(0, 1, 0, 0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly Specificity InlineStyle = new Specificity(1, 0, 0, 0);

  public Specificity(uint a_1)
  {
    this.tagCount = 0;
    this.classCount = 0;
    this.idCount = 0;
    this.inlineCount = 0;
    this.packedValue = a_1;
  }

  public Specificity(byte a_1, byte a_2, byte a_3, byte a_4)
  {
    // packedValue has to be cleared before the bytes are set. Because it overlaps all four bytes,
    // clearing it afterwards would wipe them out.
    this.packedValue = 0U;
    this.inlineCount = a_1;
    this.idCount = a_2;
    this.classCount = a_3;
    this.tagCount = a_4;
  }

  public byte TagCount()
  {
    return this.tagCount;
  }

  public byte ClassCount()
  {
    return this.classCount;
  }

  public byte IdCount()
  {
    return this.idCount;
  }

  public byte InlineCount()
  {
    return this.inlineCount;
  }

  internal uint GetPackedValue()
  {
    return this.packedValue;
  }

  public static Specificity operator +(Specificity a_1, Specificity a_2)
  {
    // Adds the counts byte by byte through the packed value. For example, (0,0,1,2) + (0,1,0,1)
    // gives (0,1,1,3).
    return new Specificity(a_1.packedValue + a_2.packedValue);
  }

  public static Specificity operator *(Specificity a_1, byte a_2)
  {
    // Each product is checked, so any count that goes past 255 throws OverflowException instead of
    // wrapping. For example, 100 classes times 3 would give 300 and throws.
    return checked (new Specificity((byte) (a_1.InlineCount() * a_2), (byte) (a_1.IdCount() * a_2), (byte) (a_1.ClassCount() * a_2), (byte) (a_1.TagCount() * a_2)));
  }

  public static bool operator ==(Specificity a_1, Specificity a_2)
  {
    return a_1.packedValue == a_2.packedValue;
  }

  public static bool operator >(Specificity a_1, Specificity a_2)
  {
    return a_1.packedValue > a_2.packedValue;
  }

  public static bool operator >=(Specificity a_1, Specificity a_2)
  {
    return a_1.packedValue >= a_2.packedValue;
  }

  public static bool operator <(Specificity a_1, Specificity a_2)
  {
    return a_1.packedValue < a_2.packedValue;
  }

  public static bool operator <=(Specificity a_1, Specificity a_2)
  {
    return a_1.packedValue <= a_2.packedValue;
  }

  public static bool operator !=(Specificity a_1, Specificity a_2) => !(a_1 == a_2);

  public bool Equals(Specificity a_1)
  {
    return this.packedValue == a_1.packedValue;
  }

  public override bool Equals(object a_1)
  {
    object obj = a_1;
    if (!(obj is Specificity a_2) || !this.Equals(a_2))
      return false;
    return true;
  }

  public override int GetHashCode()
  {
    return (int) this.packedValue;
  }

  /// <summary>
  /// Orders two values by their packed value alone, using the same ranking as the comparison
  /// operators.
  /// </summary>
  public int CompareTo(Specificity p)
  {
    if (this == p)
      return 0;
    if (this > p)
      return 1;
    return -1;
  }

  public override string ToString()
  {
    return string.Format("Inlines: {0}, IDs: {1}, Classes: {2}, Tags: {3}", this.inlineCount, this.idCount, this.classCount, this.tagCount);
  }
}
/// <summary>
/// Holds a last-modified time, a length and a content stream. Each is set on its own, with no check
/// that the length matches the stream.
/// </summary>
internal sealed class FileEntry
{
  private DateTime lastModified;
  private long length;
  private Stream contentStream;

  public DateTime GetLastModified()
  {
    return this.lastModified;
  }

  public void SetLastModified(DateTime a_1) => this.lastModified = a_1;

  public long GetLength()
  {
    return this.length;
  }

  public void SetLength(long a_1) => this.length = a_1;

  public Stream GetContentStream()
  {
    return this.contentStream;
  }

  public void SetContentStream(Stream a_1) => this.contentStream = a_1;
}
[ColorTest("Aspose.Tests.Base.TestPelviliaColor")]
internal static class PelviliaColorSpace
{
  private static readonly double[] rgbToPelviliaMatrix;
  private static readonly double[] pelviliaToRgbMatrix;

  /// <summary>
  /// Blends two colors linearly in PELVILIA space, one component at a time.
  /// </summary>
  public static ArgbColor3 Interpolate(ArgbColor3 a_1, ArgbColor3 a_2, double a_3)
  {
    // a_3 is the weight of a_1: at 0 the result is exactly a_2, and at 1 it is exactly a_1, with
    // no round trip through PELVILIA.
    if (a_3 == 0.0)
      return a_2;
    if (a_3 == 1.0)
      return a_1;
    double[] numArray1 = PelviliaColorSpace.ToVector(a_1);
    double[] numArray2 = PelviliaColorSpace.ToVector(a_2);
    for (int index = 0; index < 3; ++index)
      numArray2[index] = numArray1[index] * a_3 + numArray2[index] * (1.0 - a_3);
    return PelviliaColorSpace.FromVector(numArray2);
  }

  internal static double[] ToVector(ArgbColor3 a_1)
  {
    // Turns the color into sRGB channel values, then multiplies them by the forward matrix.
    // FromVector applies the inverse matrix and converts back to sRGB.
    return FloatComparer.Multiply(PelviliaColorSpace.rgbToPelviliaMatrix, SrgbConverter.ToChannels(a_1));
  }

  internal static ArgbColor3 FromVector(double[] a_1)
  {
    return SrgbConverter.FromChannels(FloatComparer.Multiply(PelviliaColorSpace.pelviliaToRgbMatrix, a_1));
  }
}
