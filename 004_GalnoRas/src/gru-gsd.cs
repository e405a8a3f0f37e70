/*
 * Several independent helpers for document conversion and comparison. SlideMetricsProvider reports
 * a slide's size in points, and FragmentedDataReader rebuilds a byte payload that a metafile
 * splits across escape comment records. DiagramDocumentInfoLoader loads a diagram with a merged
 * font folder list, and HtmlPageWriter2 saves an email document as either fixed-layout or flowing
 * HTML. TableEntryBuilder groups entries into bins through a trie, and GlyphBoundsTable reads
 * segments and derives a rounded average origin. ComparisonEngine scores pairs of items through a
 * chain of type-specific comparers, where int.MinValue means "not handled", and feeds those scores
 * to a sequence differ.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ZenbeMex.Saving;
using GalnoRas.Comparison.Options;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents.Presentation;

/// <summary>
/// Adapts a slide to the page-metrics base class by forwarding the slide's width and height.
/// </summary>
internal sealed class SlideMetricsProvider : PageMarginsBase
{
  private readonly PresentationBaseSlide slide;
  public SlideMetricsProvider(PresentationBaseSlide slide) => this.slide = slide;
  /// <summary>
  /// Returns the slide width, the counterpart of PageHeight below.
  /// </summary>
  [SpecialName]
  public override double __n8c1c01179ac58428adca3d99() => this.slide.GetSlideWidth();
  [SpecialName]
  public override double PageHeight() => this.slide.GetSlideHeight();
  /// <summary>
  /// Both unit queries answer Point, so callers treat the width and height above as points.
  /// </summary>
  [SpecialName]
  public override UnitOfMeasurement MeasureUnit() => UnitOfMeasurement.Point;
  [SpecialName]
  public override LengthUnit GetLayoutSettings() => LengthUnit.Point;
}

/// <summary>
/// Plays a metafile and collects the payload carried by matching escape records, appending each
/// fragment to one buffer in the order the records are dispatched.
/// </summary>
internal sealed class FragmentedDataReader : MetafilePlayer, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool isComplete;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int fragmentCount;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private MemoryStream buffer = new MemoryStream();

  /// <summary>
  /// Private, so instances exist only inside ReadFragments. The layout context is built with a null
  /// font provider.
  /// </summary>
  private FragmentedDataReader(MetafileReader reader) : base(reader, new LayoutContext2((IFontProvider) null))
  {
  }

  [MarkerAttribute2(false)]
  public void Dispose()
  {
    // A second Dispose finds buffer null and returns, so disposing twice is harmless.
    if (this.buffer == null)
      return;
    this.buffer.Dispose();
    this.buffer = (MemoryStream) null;
  }

  /// <summary>
  /// The using block disposes the buffer even when Extract throws.
  /// </summary>
  public static byte[] ReadFragments(MetafileReader reader)
  {
    byte[] numArray;
    using (FragmentedDataReader fragmentedReader = new FragmentedDataReader(reader))
      numArray = fragmentedReader.Extract();
    return numArray;
  }

  private byte[] Extract()
  {
    // The buffer is read once Load(false) returns. The result is null unless the last fragment
    // seen set isComplete and at least one byte was collected.
    this.Load(false);
    byte[] array = this.buffer.ToArray();
    // Example: the records declare a total size of 100 bytes and 2 records. The first fragment
    // writes 60 bytes, so the data is incomplete. The second writes 40 bytes with remaining 0, so
    // the count is 2 and all 100 bytes are returned.
    return this.isComplete && array.Length != 0 ? array : (byte[]) null;
  }

  /// <summary>
  /// Returns true only while the buffer is still shorter than the declared total. Every record that
  /// fails a header check returns false and appends nothing.
  /// </summary>
  protected override bool DispatchRecord()
  {
    if (this.GetRecordParser().abis() != ContainerKind.Escape)
      return false;
    // The escape function must be 15. The 16-bit value after it is read and discarded.
    if (this.GetRecordReader().ReadInt16() != (short) 15)
      return false;
    this.GetRecordReader().ReadUInt16();
    // The identifier, comment type and version must all equal fixed constants. Otherwise the
    // record is ignored.
    int identifier = this.GetRecordReader().ReadInt32();
    int commentType = this.GetRecordReader().ReadInt32();
    int version = this.GetRecordReader().ReadInt32();
    if (identifier != 1128680791 || commentType != 1 || version != 65536)
      return false;
    // Skips one 16-bit and one 32-bit field. It then reads the declared record count, this
    // fragment's size, the bytes still outstanding and the total payload size.
    this.GetRecordReader().ReadUInt16();
    this.GetRecordReader().ReadInt32();
    int recordCount = this.GetRecordReader().ReadInt32();
    int currentSize = this.GetRecordReader().ReadInt32();
    int remainingBytes = this.GetRecordReader().ReadInt32();
    int totalSize = this.GetRecordReader().ReadInt32();
    // Reads exactly currentSize bytes and appends them after any earlier fragments.
    byte[] data = this.GetRecordReader().ReadBytes(currentSize);
    this.buffer.Write(data, 0, data.Length);
    ++this.fragmentCount;
    // Recomputed on every fragment, so only the latest fragment decides completeness. It needs the
    // buffer length to equal totalSize, no remaining bytes, and recordCount to equal the number of
    // fragments seen.
    this.isComplete = totalSize == this.buffer.Length && remainingBytes == 0 && recordCount == this.fragmentCount;
    return this.buffer.Length < totalSize;
  }
}

internal class DiagramDocumentInfoLoader : ArchiveDocumentBase<Aspose.Diagram.Diagram>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly List<string> fontDirectories;

  internal DiagramDocumentInfoLoader(ConversionLoader loader, List<string> fontDirs, IConverter converter)
    : base(loader, converter)
  {
    // A null list becomes an empty one, so the Union in GetFontDirectories never sees null.
    this.fontDirectories = fontDirs ?? new List<string>();
  }

  /// <summary>
  /// Loads the diagram with the file type from the base class, then assigns the merged font folder
  /// list to it.
  /// </summary>
  public override void LoadDiagram()
  {
    this.brsu = LoaderFactory2.LoadDiagram(this.__nf535f5d83734048b6c50da68(), (GalnoRas.Conversion.FileTypes.DiagramFileType) this.__nb889c596640aff37eda92552());
    this.brsu.FontDirs = this.GetFontDirectories();
  }

  [SpecialName]
  public override IDocumentInfo GetDocumentInfo() => (IDocumentInfo) new DiagramDocumentInfo(this.brsy(), this.__nb889c596640aff37eda92552(), this.__nec4a2e58203853ced1825109());

  /// <summary>
  /// The page count is the loaded diagram's Pages collection count.
  /// </summary>
  [SpecialName]
  public override int GetPageCount() => this.brsy().Pages.Count;

  /// <summary>
  /// Caller folders come first, then system folders. Union drops duplicates, so folders A and B
  /// merged with system folders B and C give A, B, C.
  /// </summary>
  private string[] GetFontDirectories() => Enumerable.ToArray<string>(this.fontDirectories.Union<string>(FontLoader.GetSystemFontFolders()));
}

internal sealed class ResourceHolder2
{
  private readonly ExportContext2 context;

  internal ResourceHolder2(ExportContext2 context) => this.context = context;
}

/// <summary>
/// Writes one page of an email document to a stream. The layout depends on the configured page
/// size.
/// </summary>
internal sealed class HtmlPageWriter2 : HtmlViewerBase
{
  private readonly EmailDocumentConverter converter;

  private EmailDocumentConverter GetConverter() => this.converter;

  protected internal override void WritePage(int pageNumber, Stream stream)
  {
    // A non-zero page size renders one fixed-layout page. Zero saves the whole document as flowing
    // HTML.
    if ((int) ConversionOptions.EmailOptions.PageSize != 0)
    {
      HtmlFixedSaveOptions fixedSaveOptions = new HtmlFixedSaveOptions();
      // pageNumber is 1-based while PageSet takes a zero-based index, so page 3 selects index 2.
      fixedSaveOptions.PageSet = new PageSet(pageNumber - 1);
      fixedSaveOptions.ShowPageBorder = false;
      // Fonts, CSS, images and SVG are embedded in the output. Target machine fonts are used when
      // ExcludeFonts is set.
      fixedSaveOptions.UseTargetMachineFonts = ConversionOptions.ExcludeFonts;
      fixedSaveOptions.ExportEmbeddedFonts = true;
      fixedSaveOptions.ExportEmbeddedCss = true;
      fixedSaveOptions.ExportEmbeddedImages = true;
      fixedSaveOptions.ExportEmbeddedSvg = true;
      // Metafiles are rendered as bitmaps in fixed mode.
      fixedSaveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
      // The CSS class prefix comes from the page number.
      fixedSaveOptions.CssClassNamesPrefix = this.GetResourceString(pageNumber);
      this.GetConverter().GetDocument().Save(stream, (SaveOptions) fixedSaveOptions);
    }
    else
    {
      HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions();
      // The flowing branch always uses the prefix for 1. Font resources are exported only when
      // ExcludeFonts is false, and images and fonts go inline as Base64.
      htmlSaveOptions.CssClassNamePrefix = this.GetResourceString(1);
      htmlSaveOptions.ExportFontResources = !ConversionOptions.ExcludeFonts;
      htmlSaveOptions.ExportImagesAsBase64 = true;
      htmlSaveOptions.ExportFontsAsBase64 = true;
      this.GetConverter().GetDocument().Save(stream, (SaveOptions) htmlSaveOptions);
    }
  }
}

/// <summary>
/// Turns parallel lists of bins, codes, bitmaps, starts and guards into Margins3 entries grouped by
/// trie bin. Index i in every list describes one entry.
/// </summary>
internal sealed class TableEntryBuilder
{
  private ByteTrie trie;
  private List<int> bins;
  private List<ulong> codes;
  private List<int> bitmaps;
  private List<int> starts;
  private List<int> guards;
  private Dictionary<int, Margins3[]> entries;

  public TableEntryBuilder(
    ByteTrie splitter,
    List<int> bins,
    List<ulong> cnums,
    List<int> bmps,
    List<int> starts,
    List<int> futureguards,
    Dictionary<int, Margins3[]> tokenDictionary)
  {
    this.trie = splitter;
    this.bins = bins;
    this.codes = cnums;
    this.bitmaps = bmps;
    this.starts = starts;
    this.guards = futureguards;
    this.entries = tokenDictionary;
  }

  public Dictionary<int, Margins3[]> BuildEntries()
  {
    // Works on a copy, so the dictionary passed to the constructor is left unchanged.
    Dictionary<int, Margins3[]> dictionary = new Dictionary<int, Margins3[]>(this.entries);
    // New bin ids start at the trie's current key count. The entries must not already use those
    // ids, or Add throws on the duplicate key.
    int currentBin = this.trie.GetKeyCount();
    // The lists are read up to bins.Count, so each must be at least that long.
    for (int i = 0; i < this.bins.Count; ++i)
    {
      int bin = this.bins[i];
      ulong code = this.codes[i];
      int bitmap = this.bitmaps[i];
      int start = this.starts[i];
      int guard = this.guards[i];
      // Insert returns currentBin when the code is new, or an existing bin id for a code already
      // stored. Example: with 5 keys, a new code makes bin 5 and the next new code makes bin 6.
      // Repeating the first code returns 5, and its entry joins that bin.
      int span = this.trie.Insert(code, currentBin);
      Margins3 entry = new Margins3(bitmap, bin, start, guard);
      if (span == currentBin)
      {
        Margins3[] entryArray = new Margins3[1]{ entry };
        dictionary.Add(currentBin, entryArray);
        ++currentBin;
      }
      else
      {
        // Grows the bin's array by copying into one a single slot longer, keeping insertion order.
        Margins3[] existing = dictionary[span];
        Margins3[] destinationArray = new Margins3[existing.Length + 1];
        Array.Copy(existing, 0, destinationArray, 0, existing.Length);
        destinationArray[existing.Length] = entry;
        dictionary[span] = destinationArray;
      }
    }
    return dictionary;
  }

  /// <summary>
  /// Drops every reference. BuildEntries can't run after this because its fields are null.
  /// </summary>
  public void Release()
  {
    this.trie = (ByteTrie) null;
    this.bins = (List<int>) null;
    this.codes = (List<ulong>) null;
    this.bitmaps = (List<int>) null;
    this.starts = (List<int>) null;
    this.guards = (List<int>) null;
    this.entries = (Dictionary<int, Margins3[]>) null;
  }
}

/// <summary>
/// A count of BinaryRecord segments plus an origin computed as the average of their offsets scaled
/// by Flags.
/// </summary>
internal sealed class GlyphBoundsTable
{
  public BinaryRecord[] segments;
  private int originX;
  private int originY;

  /// <summary>
  /// Passes the segment count to cfwj, then the Flags of the first and last segments to cfwh, each
  /// cast to a byte, then every segment. The byte cast keeps only the low 8 bits.
  /// </summary>
  public void Write(BigEndianWriter writer)
  {
    writer.cfwj(this.segments.Length);
    writer.cfwh((byte) this.segments[0].Flags);
    writer.cfwh((byte) this.segments[this.segments.Length - 1].Flags);
    foreach (BinaryRecord record in this.segments)
      record.Write(writer);
  }

  /// <summary>
  /// The two bytes after the count are stored in the origin fields, then replaced by the computed
  /// averages.
  /// </summary>
  public static GlyphBoundsTable Read(BinaryStreamReader2 reader)
  {
    GlyphBoundsTable table = new GlyphBoundsTable();
    int index;
    ushort count = reader.ReadUInt16Reversed();
    table.segments = new BinaryRecord[(int) count];
    table.originX = (int) reader.ReadUInt8();
    table.originY = (int) reader.ReadUInt8();
    int sumX = 0;
    int sumY = 0;
    for (index = 0; index < (int) count; ++index)
    {
      table.segments[index] = BinaryRecord.Read(reader);
      // Each offset is shifted left 16 and divided by Flags with half-divisor rounding. Y
      // subtracts half where X adds it.
      sumX += ((table.segments[index].OffsetX << 16) + table.segments[index].Flags / 2) / table.segments[index].Flags;
      sumY += ((table.segments[index].OffsetY << 16) - table.segments[index].Flags / 2) / table.segments[index].Flags;
    }
    int averageX = (sumX + (int) count / 2) / (int) count;
    int averageY = (sumY - (int) count / 2) / (int) count;
    // Adding 16 then shifting right 5 rounds to a 1/32 step. Example: one segment with OffsetX 3
    // and Flags 2 gives 98304, and (98304+16)>>5 is 3072. OffsetY 3 gives 98303, which is negated,
    // so originY is -3072.
    table.originX = averageX + 16 >> 5;
    table.originY = -averageY + 16 >> 5;
    return table;
  }

  internal int GetOriginX() => this.originX;

  internal int GetOriginY() => this.originY;
}

/// <summary>
/// Scores how well two items align, for SequenceDiffer2. Higher means a better match, and -20 marks
/// a mismatch in most branches.
/// </summary>
internal sealed class ComparisonEngine
{
  /// <summary>
  /// Set by CompareSequences before scoring. Every scoring method reads it, and CompareStyleItems
  /// changes it temporarily.
  /// </summary>
  private CompareOptions options;
  private int[] sourcePath;
  private int[] targetPath;

  /// <summary>
  /// Compares style items by path text when a path is set. Otherwise it compares their trimmed text
  /// with a sensitivity chosen by container kind.
  /// </summary>
  private int CompareStyleItems<T>(StyleChangeItem source, StyleChangeItem target, T container, TextComparer comparer)
  {
    bool nestedObject = false;
    if (this.sourcePath != null || this.targetPath != null)
    {
      int bruteForce = this.ComparePaths<StyleChangeItem>(source, target);
      // -999 means ComparePaths handled neither a segment collection nor a change tree, so text
      // comparison follows.
      if (bruteForce != -999)
        return bruteForce;
    }
    if (container is ISegmentCollection || container is IChangeTree || container is IGroupCollection)
      nestedObject = true;
    // Nested containers (segment, tree or group) use sensitivity 10. Others use 12.
    int sensitivityOfComparison = nestedObject ? 10 : 12;
    // For nested containers with a table sensitivity set, the shared options object is changed for
    // the CompareTexts call and restored afterwards.
    int savedSensitivity = this.options.SensitivityOfComparison;
    int? nullable = this.options.SensitivityOfComparisonForTables;
    if (nullable.HasValue)
    {
      if (container is IChangeTree || container is ISegmentCollection || container is IGroupCollection)
      {
        CompareOptions compareOptions = this.options;
        nullable = this.options.SensitivityOfComparisonForTables;
        compareOptions.SensitivityOfComparison = nullable.Value;
      }
    }
    int score = comparer.CompareTexts(source.__na3663e5624b6ceccf49f69b2().Trim(), target.__na3663e5624b6ceccf49f69b2().Trim(), this.options.cidg, this.options.cidh, nestedObject, sensitivityOfComparison, true);
    nullable = this.options.SensitivityOfComparisonForTables;
    if (nullable.HasValue)
    {
      if (container is IChangeTree || container is ISegmentCollection || container is IGroupCollection)
        this.options.SensitivityOfComparison = savedSensitivity;
    }
    // A ComparableBreak gets a 5-point bonus over the text score.
    return !(container is ComparableBreak) ? score : score + 5;
  }

  private int CompareRunContainers<T>(T source, T target, TextComparer comparer)
  {
    IStyledChange[] sourceElements = ((ComparableRunContainer) (object) source).GetAll();
    IStyledChange[] targetElements = ((ComparableRunContainer) (object) target).GetAll();
    // Two containers that each hold only a FieldPage field begin score 20 whatever their text.
    if (sourceElements.Length == 1 && targetElements.Length == 1 && sourceElements[0] is FieldBeginNode sourceField && sourceField.__nd49a53129c881a69aff5eeef() == "FieldPage" && targetElements[0] is FieldBeginNode targetField && targetField.__nd49a53129c881a69aff5eeef() == "FieldPage")
      return 20;
    string expected = ((ComparableRunContainer) (object) source).__ne0a5c4384f4afef6fa2d722b().Trim();
    return comparer.CompareTexts(expected, ((ComparableRunContainer) (object) target).__ne0a5c4384f4afef6fa2d722b().Trim(), this.options.cidg, this.options.cidh, false, 12, true);
  }

  private int CompareChartItems<T>(T source, T target, TextComparer comparer)
  {
    IChartItem sourceItem = (IChartItem) (object) source;
    IChartItem targetItem = (IChartItem) (object) target;
    // Different titles score -20. Otherwise the score is the text score, plus 2 or minus 1 for
    // Equals, plus 1 or minus 1 for MatchesTitle. Example: text 15, equal and matching gives 18.
    return sourceItem.Title() != targetItem.Title() ? -20 : comparer.CompareTexts(((IStyledChange) sourceItem).__na3663e5624b6ceccf49f69b2().Trim(), ((IStyledChange) targetItem).__na3663e5624b6ceccf49f69b2().Trim(), this.options.cidg, this.options.cidh, false, 12, true) + (sourceItem.Equals((object) targetItem) ? 2 : -1) + (sourceItem.MatchesTitle(targetItem) ? 1 : -1);
  }

  private int CompareBreakNodes(BreakNode source, BreakNode target, TextComparer comparer)
  {
    // Equal text and equal result text score 20.
    if (((IStyledChange) source).__na3663e5624b6ceccf49f69b2() == ((IStyledChange) target).__na3663e5624b6ceccf49f69b2() && source.GetResultText() == target.GetResultText())
      return 20;
    // Different result texts are text-compared only when both contain PAGEREF, otherwise -20.
    // Equal results with different text fall back to the text score.
    return source.GetResultText() != target.GetResultText() ? (Regex.IsMatch(source.GetResultText(), "PAGEREF") && Regex.IsMatch(target.GetResultText(), "PAGEREF") ? comparer.CompareTexts(((IStyledChange) source).__na3663e5624b6ceccf49f69b2(), ((IStyledChange) target).__na3663e5624b6ceccf49f69b2(), this.options.cidg, this.options.cidh, false, 12, true) : -20) : comparer.CompareTexts(((IStyledChange) source).__na3663e5624b6ceccf49f69b2(), ((IStyledChange) target).__na3663e5624b6ceccf49f69b2(), this.options.cidg, this.options.cidh, false, 12, true);
  }

  private int CompareFieldResults(BreakNode source, BreakNode target, TextComparer comparer)
  {
    // Checkbox and dropdown fields compare one value each, scoring ±20. Other kinds use
    // CompareChanges.
    switch (source.GetFieldResult().__n7afad15ce414ee125a7da8ff())
    {
      case "FieldFormCheckBox":
        return source.GetFieldResult().__ne8d901c69cd6c2ff0ce144c3() != target.GetFieldResult().__ne8d901c69cd6c2ff0ce144c3() ? -20 : 20;
      case "FieldFormDropDown":
        return source.GetFieldResult().__na7c6c994bfed25d54d187d52() != target.GetFieldResult().__na7c6c994bfed25d54d187d52() ? -20 : 20;
      default:
        return this.CompareChanges((IStyledChange) source, (IStyledChange) target, comparer);
    }
  }

  private int CompareChanges(IStyledChange source, IStyledChange target, TextComparer comparer)
  {
    // Identical text scores 20 without calling the comparer.
    return source.__na3663e5624b6ceccf49f69b2() == target.__na3663e5624b6ceccf49f69b2() ? 20 : comparer.CompareTexts(source.__na3663e5624b6ceccf49f69b2(), target.__na3663e5624b6ceccf49f69b2(), this.options.cidg, this.options.cidh, false, 12, true);
  }

  private int CompareBreaks<T>(T source, T target, TextComparer comparer)
  {
    BreakNode sourceNode = (BreakNode) (object) source;
    BreakNode targetNode = (BreakNode) (object) target;
    // Break nodes are compared as plain breaks when neither has a field result, and by field
    // result when both do. A mixed pair scores -20.
    return !sourceNode.HasFieldResultValue() && !targetNode.HasFieldResultValue() ? this.CompareBreakNodes(sourceNode, targetNode, comparer) : (sourceNode.HasFieldResultValue() && targetNode.HasFieldResultValue() ? this.CompareFieldResults(sourceNode, targetNode, comparer) : -20);
  }

  private static int CompareComments<T>(T source, T target) => ((CommentItem) (object) source).__nadff10f51ca60dc6e81a796c() != ((CommentItem) (object) target).__nadff10f51ca60dc6e81a796c() ? -20 : 20;

  /// <summary>
  /// Tries summaries, keys, runs and charts first, then breaks, then comments. int.MinValue means
  /// none matched.
  /// </summary>
  private int CompareSpecialItems<T>(T source, T target, TextComparer comparer)
  {
    int num = this.CompareSummaries<T>(source, target, comparer);
    if (num != int.MinValue)
      return num;
    if (source is BreakNode)
      return this.CompareBreaks<T>(source, target, comparer);
    if (source is CommentItem)
      return ComparisonEngine.CompareComments<T>(source, target);
    return int.MinValue;
  }

  private int CompareKeyedItems<T>(T source, T target, TextComparer comparer)
  {
    // A key mismatch rejects the pair even if it isn't a run container. A matching key continues
    // to the run container check.
    if (source is IEntryKey key && key.Identifier() != ((IEntryKey) (object) target).Identifier())
      return -20;
    return source is ComparableRunContainer ? this.CompareRunContainers<T>(source, target, comparer) : int.MinValue;
  }

  private int CompareSummaries<T>(T source, T target, TextComparer comparer)
  {
    int num = this.CompareKeyedItems<T>(source, target, comparer);
    if (num != int.MinValue)
      return num;
    // Change lists with different summaries are rejected before the chart check.
    if (source is IChangeList list && list.Summary() != ((IChangeList) (object) target).Summary())
      return -20;
    return source is IChartItem ? this.CompareChartItems<T>(source, target, comparer) : int.MinValue;
  }

  private int CompareContainers<T>(T source, T target, TextComparer comparer)
  {
    // Eight type tests mark container kinds. Only pairs where both sides are StyleChangeItem are
    // handled, and the rest return int.MinValue.
    if (BoolArrays.AnyTrue(new bool[8]
    {
      source is IGroupCollection,
      source is ISegmentCollection,
      source is IChangeTree,
      source is IChangeCollection,
      source is ComparableFootnote,
      source is IEntryKey,
      source is ComparableBreak,
      source is BookmarkItem
    }))
    {
      StyleChangeItem sourceItem = source as StyleChangeItem;
      if (sourceItem != null)
      {
        StyleChangeItem targetItem = target as StyleChangeItem;
        if (targetItem != null)
          return this.CompareStyleItems<T>(sourceItem, targetItem, source, comparer);
      }
    }
    return int.MinValue;
  }

  /// <summary>
  /// Delegate given to the differ. Each call builds a new TextComparer, and any non-zero
  /// CompareObjects result is final.
  /// </summary>
  private int ScoreItems<T>(T source, T target)
  {
    TextComparer comparer = new TextComparer(this.options);
    int num = comparer.CompareObjects<T>(source, target);
    if (num != 0)
      return num;
    int sequence = this.CompareContainers<T>(source, target, comparer);
    if (sequence != int.MinValue)
      return sequence;
    int span = this.CompareSpecialItems<T>(source, target, comparer);
    if (span != int.MinValue)
      return span;
    // Drawings and comparison collections that no earlier stage handled score 20. Anything else
    // scores 0.
    return source is ComparableDrawing || source is IComparisonCollection ? 20 : 0;
  }

  /// <summary>
  /// Formats each side by its own path array and compares as nested text with sensitivity 10.
  /// </summary>
  private int ComparePaths<T>(T source, T target)
  {
    TextComparer comparer = new TextComparer(this.options);
    if (source is ISegmentCollection segments)
      return comparer.CompareTexts(segments.__nc6f2d9cc5ffceac5bafa11c2(this.sourcePath).Trim(), ((ISegmentCollection) (object) target).__nc6f2d9cc5ffceac5bafa11c2(this.targetPath).Trim(), this.options.cidg, this.options.cidh, true, 10, true);
    if (source is IChangeTree tree)
      return comparer.CompareTexts(tree.FormatPath(this.sourcePath).Trim(), ((IChangeTree) (object) target).FormatPath(this.targetPath).Trim(), this.options.cidg, this.options.cidh, true, 10, true);
    return -999;
  }

  /// <summary>
  /// Equal only when both are IStringCollection with identical text. Any other pair is false.
  /// </summary>
  internal static bool AreEqualByText<T>(T source, T target) => source is IStringCollection sourceStrings && target is IStringCollection targetStrings && ((IStyledChange) sourceStrings).__na3663e5624b6ceccf49f69b2().Equals(((IStyledChange) targetStrings).__na3663e5624b6ceccf49f69b2());

  /// <summary>
  /// Stores the options for the scoring callbacks, then lets SequenceDiffer2 align the lists with
  /// ScoreItems as the score and AreEqualByText as the equality test.
  /// </summary>
  internal List<T>[] CompareSequences<T>(IList<T> source, IList<T> target, CompareOptions compareOptions) where T : IStyledChange
  {
    this.options = compareOptions;
    List<T>[] result = new SequenceDiffer2<T>(new SequenceDiffer2<T>.AlignDelegate(this.ScoreItems<T>), new SequenceDiffer2<T>.EqualityDelegate(ComparisonEngine.AreEqualByText<T>)).cdbq(source, target);
    bool hasStrings = false;
    // Only source items are checked for IStringCollection. One such item triggers the left-gap
    // alignment of the result.
    foreach (T item in source)
    {
      if (item is IStringCollection)
      {
        hasStrings = true;
        break;
      }
    }
    if (hasStrings)
      new RecordAligner().AlignLeftGaps<T>(result, compareOptions.cidg);
    return result;
  }
}
