/*
 * Collects several independent internal helpers. These spread leftover line space over layout
 * entities, resolve style inheritance against base styles, read a sector-chained compound file
 * into a storage tree, and adapt tasks to the Begin/End async pattern, alongside small selectors,
 * exceptions and value holders. The layout pass flows from ProcessLayout to CollectWeights and
 * then to DistributeSpacing, which shares the weight dictionary built by CollectWeights. The
 * compound file reader must load its sector table before any chain is followed, and the
 * small-sector table before any small stream is opened. StyleCleaner2 and OleCompoundFile each
 * keep per-instance state across calls, while most other types only wrap values handed to their
 * constructors.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Tables;

/// <summary>
/// Spreads the space left over on a line across its weighted entities, then re-positions the
/// entities one after another from the first weighted one.
/// </summary>
internal static class LayoutCalculator {
 /// <summary>
 /// Does nothing unless CanLayout accepts d.dhfp() or d.dhgn() is set. The share per weight unit is
 /// the leftover space integer-divided by the total weight. For example, a leftover of 60 and a
 /// total weight of 20 give 3 per unit, and any remainder is dropped.
 /// </summary>
 internal static void ProcessLayout(LayoutNode2 d) {
  if (!CanLayout(d.dhfp()) && !d.dhgn())
   return;
  int e, x;
  var y = CollectWeights(d, d.dhgn(), out e, out x);
  // A total weight of zero returns before the division, so the per-unit share is never computed
  // with a zero divisor.
  if (e == 0)
   return;
  DistributeSpacing(d, y, x / e, d.bnap());
 }

 /// <summary>
 /// Returns each segment's entity mapped to its weight, the summed weight in x, and in y the
 /// leftover, which is d.avci() minus the segment count. Dictionary.Add throws if two segments
 /// report the same entity.
 /// </summary>
 internal static Dictionary<LayoutEntity, int> CollectWeights(LayoutNode2 d, bool e, out int x, out int y) {
  var @as = new Dictionary<LayoutEntity, int>();
  x = 0;
  PathSegments by = new PathSegments(d, e, d.bnap());
  foreach (PathSegment em in by) {
   @as.Add(em.csts(), em.cstt());
   x += em.cstt();
  }
  y = d.avci() - by.GetSegmentCount();
  return @as;
 }

 /// <summary>
 /// x is the per-unit share and y selects the direction. When y is set, each entity is placed by
 /// subtracting its width from the running position; otherwise the running position advances to the
 /// entity's cell end.
 /// </summary>
 static int DistributeSpacing(LayoutNode2 d, Dictionary<LayoutEntity, int> e, int x, bool y) {
  LayoutEntity @as;
  int by = 0;
  @as = d.dhfe();
  // Skips siblings that are not in the weight map and takes the starting position from the first
  // one that is. If none is found, @as is null and the placement loop below never runs.
  for (; @as != null; @as = @as.GetFirstSibling()) {
   if (e.ContainsKey(@as)) {
    by = y ? @as.egyz() : @as.agky();
    break;
   }
  }
  TextRun4 @do;
  int em = 0;
  for (; @as != null; @as = @as.GetFirstSibling()) {
   // Display elements are passed over completely, so they receive neither extra spacing nor a new
   // position.
   if (!@as.IsDisplayElement()) {
    if (e.ContainsKey(@as)) {
     if (IsLayoutCandidate(@as)) {
      // A full share x is used when the character count equals the weight or the block kind is not
      // allowed. Otherwise the share is scaled by weight over character count, so x = 3, weight 4
      // and CharCount 8 give 3 * 4 / 8 = 1.
      int id = @as.CharCount == e[@as] || !@as.IsBlockKindAllowed() ? x : x * e[@as] / @as.CharCount;
      @as.SetCustomSpacing(@as.GetCustomSpacing() + id);
     }
     else {
      // Non-candidate entities that are TextRun4 get the plain share as leading space rather than
      // as added custom spacing.
      if ((@do = @as as TextRun4) != null)
       @do.SetLeadingSpace(x);
     }
    }
    if (y) {
     @as.adfe(by - @as.Width());
     by = @as.agky();
    }
    else {
     @as.adfe(by);
     by = LineSpacingLayout.GetCellEndPosition(@as);
    }
   }
  }
  return em;
 }

 /// <summary>
 /// Each of these predicates returns false for an entity whose revision is visible, before any
 /// other test is made.
 /// </summary>
 internal static bool IsLayoutCandidate(LayoutEntity d) {
  if (d.IsRevisionVisible())
   return false;
  return IsStructuralNode(d) || IsMarkerNode(d) || IsDeferredBlock(d);
 }

 internal static bool IsDeferredBlock(LayoutEntity d) {
  if (d.IsRevisionVisible())
   return false;
  // Needs non-empty text because the first character is inspected, and rejects text that starts
  // with a Hangul character.
  return d.dejv().eedp() && d.IsTableCell() && StringHelper.IsValid(d.Text) && !CharClassifier.IsHangul(d.Text[0]);
 }

 internal static bool IsMarkerNode(LayoutEntity d) {
  if (d.IsRevisionVisible())
   return false;
  return d.EntityKind == 10782 && d.dejv().eedp();
 }

 internal static bool IsStructuralNode(LayoutEntity d) {
  if (d.IsRevisionVisible())
   return false;
  return d.EntityKind == 10754;
 }

 /// <summary>
 /// Runs a series of exclusion tests on the entity kind and its context, and returns true only when
 /// none of them applies. The last test rejects an entity whose previous node resolves to a page
 /// break.
 /// </summary>
 internal static bool CanLayout(LayoutEntity d) {
  if (CharWidths.awqn(d.EntityKind))
   return false;
  if (d.EntityKind == 21537 || d.EntityKind == 21515 || d.EntityKind == 21639)
   return false;
  if (CharWidths.awqm(d.EntityKind) && d.aqxa() is StoryRoot)
   return false;
  if (d.EntityKind == 21514 || d.EntityKind == 21513) {
   // The direct cast throws InvalidCastException if the block owner is not a CellClone.
   if (BodyHelper.eecn((CellClone)d.GetBlockOwner()))
    return false;
  }
  if (d.EntityKind == 21514 && d.GetLine().dhgl())
   return false;
  if (!d.dejv().eeee() && BodyHelper.eecn((CellClone)d.GetBlockOwner())) {
   if (d.EntityKind == 21858 || d.EntityKind == 21857 || d.EntityKind == 21860 || d.EntityKind == 21859)
    return false;
  }
  if (d.dejv().eeee()) {
   if (d.EntityKind == 21858 || d.EntityKind == 21857 || d.EntityKind == 21860 || d.EntityKind == 21859 || d.EntityKind == 21779)
    return false;
  }
  var e = NodeNavigator2.bzdh(d.GetPrev());
  if (e != null && e.IsPageBreak())
   return false;
  return true;
 }

 internal static bool IsContainerNode(LayoutEntity d) {
  return d is TextRun4;
 }
}

static partial class OddIndexConverter {
 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
 public static int ToMarkedCode(uint d) {
  // Forcing the low bit on means an even input and the next odd input map to the same code, so 6
  // and 7 both pass 7 to fbkd.
  return fbkd(d | 0x1);
 }
}

/// <summary>
/// Merges each style with its resolved base style, filling only properties the style lacks.
/// processedStyles ensures each style is merged at most once per cleaner instance.
/// </summary>
internal sealed class StyleCleaner2 {
 private readonly ZenbeMex.StyleCollection styles;
 private readonly UniqueSet<ZenbeMex.Style> processedStyles = new UniqueSet<ZenbeMex.Style>();
 private static readonly CellProperties DefaultCellProperties;

 internal StyleCleaner2(ZenbeMex.StyleCollection d) {
  this.styles = d;
 }
 /// <summary>
 /// Builds the cell defaults once: top vertical alignment plus new Border objects under eight
 /// property keys.
 /// </summary>
 static StyleCleaner2() {
  DefaultCellProperties = new CellProperties();
  DefaultCellProperties.Put(3060, CellVerticalAlignment.Top);
  DefaultCellProperties.Put(3110, new ZenbeMex.Border());
  DefaultCellProperties.Put(3130, new ZenbeMex.Border());
  DefaultCellProperties.Put(3120, new ZenbeMex.Border());
  DefaultCellProperties.Put(3140, new ZenbeMex.Border());
  DefaultCellProperties.Put(3200, new ZenbeMex.Border());
  DefaultCellProperties.Put(3210, new ZenbeMex.Border());
  DefaultCellProperties.Put(3150, new ZenbeMex.Border());
  DefaultCellProperties.Put(3160, new ZenbeMex.Border());
 }

 internal void SynchronizeAll() {
  for (var d = 0; d < this.styles.Count; d++) {
   var e = this.styles[d];
   this.SynchronizeStyle(e);
  }
 }

 /// <summary>
 /// Produces a new style of the same type holding the source's font and paragraph properties. For
 /// table styles, the cell properties are the shared defaults overlaid by the source's own entries,
 /// because the source is copied in after the defaults.
 /// </summary>
 internal static ZenbeMex.Style CreateBaseStyle(ZenbeMex.Style d) {
  var e = ZenbeMex.Style.finj(d.Type);
  e.finj(d.finj((FontSlot)0));
  e.finj(d.finj((ParagraphPropertyId)0));
  if (d.Type == ZenbeMex.StyleType.Table) {
   var @as = (ZenbeMex.TableStyle)e;
   var x = (ZenbeMex.TableStyle)d;
   var y = new CellProperties();
   DefaultCellProperties.CopyEntriesTo(y);
   x.firx().CopyEntriesTo(y);
   @as.firv(y);
   @as.fisj(x.firu());
  }
  return e;
 }

 /// <summary>
 /// Styles are merged parent-first. The base style is synchronized recursively before it is copied,
 /// so chains of inheritance are resolved from the top down.
 /// </summary>
 private void SynchronizeStyle(ZenbeMex.Style d) {
  if (this.IsProcessed(d))
   return;
  var e = d.fino();
  // When fino() equals finn(), the method returns without marking the style processed, so a later
  // call examines it again.
  if (e == d.finn())
   return;
  ZenbeMex.TableStyle x;
  // For the value 12287, no other style is looked up. A table style only gets missing cell
  // properties from the defaults, unless finn() is 11 and fism() is empty.
  if (e == 12287) {
   if (d.Type == ZenbeMex.StyleType.Table) {
    x = (ZenbeMex.TableStyle)d;
    if (x.finn() != 11 || x.fism().Count() != 0)
     x.fism().FillMissingFrom(DefaultCellProperties);
   }
   this.processedStyles.Add(d);
   return;
  }
  var y = this.styles.fiqo(e, 12287);
  if (!this.IsProcessed(y))
   this.SynchronizeStyle(y);
  var @as = CreateBaseStyle(y);
  PropertyHelper.ango(@as.finy(), d.finy());
  // Keys 50 and 1000 are excluded from inheritance, so the style keeps its own state for those
  // keys even when missing.
  d.finz().FillMissingFromExcept(@as.finz(), new int[] { 50 });
  d.finy().FillMissingFromExcept(@as.finy(), new int[] { 1000 });
  if (d.Type == ZenbeMex.StyleType.Table) {
   var @do = (ZenbeMex.TableStyle)d;
   var by = (ZenbeMex.TableStyle)@as;
   @do.fism().FillMissingFrom(by.fism());
   @do.fisi().FillMissingFrom(by.fisi());
  }
  this.processedStyles.Add(d);
 }

 private bool IsProcessed(ZenbeMex.Style d) {
  return this.processedStyles.ehts(d);
 }
}

static class KeyFactory {
 public static RandomSource3 CreateDefault() {
  return new RandomSource3();
 }

 /// <summary>
 /// Returns the given source, or a new default one when it is null.
 /// </summary>
 public static RandomSource3 OrDefault(RandomSource3 d) {
  return d ?? CreateDefault();
 }
}

static partial class TaskAsyncAdapter {
 /// <summary>
 /// Wraps a task as an IAsyncResult so Begin/End callers can consume it. The state object is
 /// carried through to AsyncState.
 /// </summary>
 public static IAsyncResult BeginFromTask(System.Threading.Tasks.Task d, AsyncCallback e, Object x) {
  if (d == null)
   throw new ArgumentNullException(StringTable2.Lookup(-2077883713));
  return new TaskAsyncResult(d, x, e);
 }

 /// <summary>
 /// Blocks until the task finishes. GetAwaiter().GetResult() rethrows the task's own exception
 /// rather than an AggregateException.
 /// </summary>
 public static void EndFromTask(IAsyncResult d) {
  ToTask(d).GetAwaiter().GetResult();
 }

 public static System.Threading.Tasks.Task ToTask(IAsyncResult d) {
  if (d == null)
   throw new ArgumentNullException(StringTable2.Lookup(-2077883724));
  // Only results created by BeginFromTask carry a task. Any other IAsyncResult yields null here
  // and is rejected with an ArgumentException.
  var x = (d as TaskAsyncAdapter.TaskAsyncResult)?.WrappedTask;
  if (x == null)
   throw new ArgumentException(null, StringTable2.Lookup(-2077883743));
  return x;
 }

 public static System.Threading.Tasks.Task<TResult> ToTask<TResult>(IAsyncResult d) {
  if (d == null)
   throw new ArgumentNullException(StringTable2.Lookup(-2077883682));
  var y = (d as TaskAsyncAdapter.TaskAsyncResult)?.WrappedTask as System.Threading.Tasks.Task<TResult>;
  if (y == null)
   throw new ArgumentException(null, StringTable2.Lookup(-2077883701));
  return y;
 }

 sealed partial class TaskAsyncResult : IAsyncResult {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  internal readonly System.Threading.Tasks.Task WrappedTask;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  readonly AsyncCallback callback;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  readonly object asyncState;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  readonly bool completedSynchronously;

  internal TaskAsyncResult(System.Threading.Tasks.Task d, object e, AsyncCallback x) {
   this.WrappedTask = d;
   this.asyncState = e;
   // An already-finished task is flagged as completed synchronously, and the callback runs at once
   // on the calling thread.
   if (d.IsCompleted) {
    this.completedSynchronously = true;
    if (x != null)
     x(this);
   }
   else if (x != null) {
    this.callback = x;
    // ConfigureAwait(false) keeps the continuation from being posted back to a captured
    // synchronization context.
    this.WrappedTask.ConfigureAwait(false).GetAwaiter().OnCompleted(this.fbkr);
   }
  }

  public object AsyncState {
   get {
    return this.asyncState;
   }
  }

  public bool CompletedSynchronously {
   get {
    return this.completedSynchronously;
   }
  }

  public bool IsCompleted {
   get {
    return this.WrappedTask.IsCompleted;
   }
  }

  /// <summary>
  /// Delegates to the task's own explicit IAsyncResult wait handle.
  /// </summary>
  public System.Threading.WaitHandle AsyncWaitHandle {
   get {
    return ((IAsyncResult)this.WrappedTask).AsyncWaitHandle;
   }
  }
 }
}

/// <summary>
/// Reads a sector-based compound file: a sector table, a small-sector table, directory entries, and
/// a tree of storages and streams built from them. Large streams are read in 512-byte sectors from
/// the underlying stream; small ones are read in 64-byte sectors from the in-memory mini stream.
/// </summary>
internal sealed class OleCompoundFile {
 private System.IO.Stream stream;
 private FileLayout fileLayout;
 private CompoundFileWriter fatTable;
 private WriterBase2 miniFatTable;
 private DirectoryTree directory;
 private System.IO.MemoryStream miniStream;
 private StorageNode rootNode;

 public OleCompoundFile(string d) {
  var e = System.IO.File.OpenRead(d);
  try {
   this.Load(e);
   this.BuildTree();
  }
  catch {
   // The file stream is disposed only on failure. On success it stays open, because streams in the
   // tree read from it later.
   e.Dispose();
   throw;
  }
 }

 /// <summary>
 /// Unlike the path constructor, this one defers building the tree until GetRootNode is called.
 /// </summary>
 public OleCompoundFile(System.IO.Stream d) {
  this.Load(d);
 }

 void Load(System.IO.Stream d) {
  this.stream = d;
  this.stream.Position = 0;
  this.fileLayout = new FileLayout(new System.IO.BinaryReader(this.stream, System.Text.Encoding.Unicode));
  this.fatTable = new CompoundFileWriter(this.stream, this.fileLayout);
  // The sector table must be loaded first, because validation, ReadChain and ReadDirectory all
  // follow chains through it.
  this.fatTable.LoadSectorTable();
  this.ValidateHeader();
  this.miniFatTable = new WriterBase2(this.ReadChain(this.fileLayout.cafd, this.fileLayout.cafh(), this.fileLayout.cafh(), true));
  this.ReadDirectory();
 }

 void ValidateHeader() {
  // Succeeds as soon as any of the first entries, up to ten, is nonzero. If all of them are zero,
  // loading fails.
  var d = System.Math.Min(10, this.fatTable.WordCount());
  for (uint e = 0; e < d; e++) {
   if (this.fatTable[e] != 0)
    return;
  }
  throw new System.InvalidOperationException(StringTable2.Lookup(-2076747620));
 }

 void ReadDirectory() {
  this.directory = new DirectoryTree();
  var d = new System.IO.BinaryReader(this.stream, System.Text.Encoding.Unicode);
  uint e = this.fileLayout.cafb;
  var x = new UniqueSet<uint>();
  // Each directory sector holds four entries. Visited sectors are recorded so that a chain that
  // loops back throws instead of reading forever.
  while (e != 0xFFFFFFFE) {
   this.stream.Position = SectorConverter.SectorToOffset(e, true);
   for (int y = 0; y < 4; y++)
    this.directory.baoe(new DirectoryEntry(d));
   x.Add(e);
   e = this.fatTable[e];
   if (x.ehts(e))
    throw new System.InvalidOperationException(StringTable2.Lookup(-2076747564));
  }
 }

 /// <summary>
 /// Copies the chain starting at sector d into a new buffer. The length is the smaller of e and x,
 /// clamped to between 0 and the source length. y forces regular sectors; otherwise cafh(e) chooses
 /// between the regular and small-sector tables.
 /// </summary>
 System.IO.MemoryStream ReadChain(uint d, int e, int x, bool y) {
  bool by = y || this.fileLayout.cafh(e);
  WriterBase2 @do = by ? this.fatTable : this.miniFatTable;
  System.IO.Stream em = by ? this.stream : this.GetMiniStream();
  x = (int)System.Math.Max(0L, System.Math.Min((long)System.Math.Min(e, x), em.Length));
  var @as = new System.IO.MemoryStream(x);
  @as.SetLength(x);
  // For example, a 1000-byte regular chain reads 512 bytes from its first sector and 488 from its
  // second.
  int id = by ? 512 : 64;
  int @if = 0;
  long @in = em.Position;
  uint @is = d;
  while (@is != 0xFFFFFFFE && @is != 0xFFFFFFFF) {
   long on = SectorConverter.SectorToOffset(@is, by);
   // The position is tracked so that a seek happens only when the next sector is not contiguous
   // with the bytes just read.
   if (@in != on) {
    em.Position = on;
    @in = on;
   }
   int to = x - @if;
   // Stops once the requested length is filled, even if the chain continues.
   if (to == 0)
    break;
   int tdrq = System.Math.Min(id, to);
   em.Read(@as.GetBuffer(), @if, tdrq);
   @if += tdrq;
   @in += tdrq;
   @is = @do[@is];
  }
  return @as;
 }

 void BuildTree() {
  this.AddEntry(this.directory[0], null);
 }

 /// <summary>
 /// Builds the tree recursively. An entry's cqmo link becomes the children of a new storage, while
 /// its cqmm and cqmn links are added to the same parent e. The cqmv flag stops any entry from
 /// being visited twice.
 /// </summary>
 void AddEntry(DirectoryEntry d, StorageNode e) {
  if (d.cqmv)
   return;
  d.cqmv = true;
  StorageNode x;
  DirectoryEntry y;
  int @as;
  switch (d.cqmk) {
   case EntryType.Storage:
   case EntryType.Root:
    x = new StorageNode(d.cqmp);
    // Only the first root entry becomes the tree root; any later one is attached under e like an
    // ordinary storage.
    if (d.cqmk == EntryType.Root && this.rootNode == null)
     this.rootNode = x;
    else
     e.agbj(d.cqmj, x);
    y = this.directory.baoe(d, d.cqmo);
    if (y != null)
     this.AddEntry(y, x);
    break;
   case EntryType.Stream:
    // The stream's size decides, through cafh, whether it is read from regular sectors or from the
    // mini stream.
    @as = (int)d.cqmu;
    bool by = this.fileLayout.cafh(@as);
    WriterBase2 @do = by ? this.fatTable : this.miniFatTable;
    System.IO.Stream em = by ? this.stream : this.GetMiniStream();
    int id = by ? 512 : 64;
    e.agbj(d.cqmj, new ChunkedStream(em, @do, d.cqmt, @as, id));
    break;
   // Empty entries return before their sibling links are followed.
   case EntryType.Empty:
    return;
   default:
    throw new System.InvalidOperationException(StringTable2.Lookup(-2076747008));
  }
  DirectoryEntry @if = this.directory.baoe(d, d.cqmm);
  if (@if != null)
   this.AddEntry(@if, e);
  DirectoryEntry @in = this.directory.baoe(d, d.cqmn);
  if (@in != null)
   this.AddEntry(@in, e);
 }

 public StorageNode GetRootNode() {
  if (this.rootNode == null)
   this.BuildTree();
  return this.rootNode;
 }

 internal CompoundFileWriter GetFatTable() {
  return this.fatTable;
 }

 /// <summary>
 /// Builds the mini stream lazily from the root entry's chain, which is always read in regular
 /// sectors. When cafh() is 0, an empty stream is used instead.
 /// </summary>
 System.IO.MemoryStream GetMiniStream() {
  if (this.fileLayout.cafh() == 0)
   this.miniStream = new System.IO.MemoryStream(0);
  if (this.miniStream == null) {
   var d = this.directory[0];
   if (d.cqmt != 0xFFFFFFFF)
    this.miniStream = this.ReadChain(d.cqmt, (int)d.cqmu, (int)d.cqmu, true);
  }
  return this.miniStream;
 }
}

/// <summary>
/// Holds a half-open range of integers. For example, start 2 and end 5 contain 2, 3 and 4, and have
/// length 3. The setters do not keep start at or below end.
/// </summary>
internal class BitSet {
 private int start;
 private int end;

 internal BitSet() {
 }

 internal BitSet(int d, int e) {
  this.start = d;
  this.end = e;
 }

 internal bool ContainsValue(int d) {
  return d >= this.start && d < this.end;
 }

 internal bool IsEmpty() {
  return this.start == this.end;
 }

 internal int GetStart() {
  return this.start;
 }

 internal void SetStart(int d) {
  this.start = d;
 }

 internal int GetEnd() {
  return this.end;
 }

 internal void SetEnd(int d) {
  this.end = d;
 }

 internal int GetLength() {
  return this.end - this.start;
 }
}

internal sealed class ErrorCodeException2 : Exception {
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private ErrorCode6 errorCode;

 public ErrorCodeException2() {
 }

 /// <summary>
 /// Builds the message from the code's numeric value and its enum name, placed between two
 /// looked-up fragments.
 /// </summary>
 public ErrorCodeException2(ErrorCode6 d)
  : base(StringTable2.Lookup(-2077887699) + ((int)d).ToString() + StringTable2.Lookup(-2076721004) + d.ToString()) {
  this.errorCode = d;
 }

 public ErrorCodeException2(ErrorCode6 d, string e)
  : base(e) {
  this.errorCode = d;
 }

 /// <summary>
 /// The integer is cast to ErrorCode6 without checking that it names a defined member.
 /// </summary>
 internal ErrorCodeException2(int d, string e)
  : base(e) {
  this.errorCode = (ErrorCode6)d;
 }

 public ErrorCode6 GetErrorCode() {
  return this.errorCode;
 }
}

internal sealed class ImageCropEffect : BinaryWriterBase {
 private readonly ColorRange range;

 public ImageCropEffect(ColorRange d) {
  this.range = d;
 }

 public override void WriteTo(BlockNode d) {
  d.GetMetadata().ecco(this.range);
 }

 /// <summary>
 /// Colors inside the range are replaced by ColorValue2.dibz, and all other colors pass through
 /// unchanged.
 /// </summary>
 public override ColorValue2 Transform(ColorValue2 d) {
  if (!this.range.Contains(d))
   return d;
  return ColorValue2.dibz;
 }
}

internal sealed class StringMatchSelector : SelectorBase {
 private string primaryName;
 private string secondaryName;

 public StringMatchSelector() {
 }

 /// <summary>
 /// The primary name is tested first, so a name that matches both names resolves to Primary.
 /// </summary>
 public override MatchResult ResolveName(string d) {
  if (SelectorBase.ejqu(d, this.PrimaryName()))
   return MatchResult.Primary;
  if (SelectorBase.ejqu(d, this.SecondaryName()))
   return MatchResult.Secondary;
  return MatchResult.None;
 }

 /// <summary>
 /// MemberwiseClone makes a shallow copy that shares the same name strings.
 /// </summary>
 internal override SelectorBase Clone() {
  return (SelectorBase)this.MemberwiseClone();
 }

 public string PrimaryName() {
  return this.primaryName;
 }

 public void PrimaryName(string d) {
  this.primaryName = d;
 }

 public string SecondaryName() {
  return this.secondaryName;
 }

 public void SecondaryName(string d) {
  this.secondaryName = d;
 }
}

internal sealed class DefaultSchema : MathNode {
 public DefaultSchema() {
 }

 /// <summary>
 /// Accepts only office-math nodes whose own expected object type is OMath, while this node itself
 /// reports OMathPara.
 /// </summary>
 internal override bool MatchesOfficeMath(Node d) {
  return d.NodeType == NodeType.OfficeMath && ((OfficeMath)d).fgyi().ExpectedObjectType == MathObjectType.OMath;
 }

 internal override MathObjectType ExpectedObjectType {
  get {
   return MathObjectType.OMathPara;
  }
 }

 internal OfficeMathJustification Justification() {
  return (OfficeMathJustification)this.GetValueOrDefault(15010);
 }

 /// <summary>
 /// Passes whether d differs from CenterGroup as the flag that decides between setting and removing
 /// key 15010.
 /// </summary>
 internal void Justification(OfficeMathJustification d) {
  this.SetOrRemove(15010, d, d != OfficeMathJustification.CenterGroup);
 }
}

static class ResourceLoader4 {
 public static System.IO.Stream OpenResourceStream(string d) {
  return CultureLookup.beaq(d, typeof(ZenbeMex.Document));
 }
}

internal sealed class CssStylesheetWriter : TextWriterBase {
 private readonly string cssFileName;
 private readonly OutputLocation outputLocation;

 /// <summary>
 /// Takes the file name from the options and adds the looked-up extension if it has none. If the
 /// options give no name, it derives one from d with its extension replaced. With neither, the name
 /// stays null and CssHref returns null.
 /// </summary>
 internal CssStylesheetWriter(string d, ZenbeMex.Saving.HtmlSaveOptions e) {
  this.cssFileName = System.IO.Path.GetFileName(e.CssStyleSheetFileName);
  if (StringHelper.IsValid(this.cssFileName)) {
   if (!System.IO.Path.HasExtension(this.cssFileName))
    this.cssFileName += StringTable2.Lookup(-2076256566);
  }
  else if (StringHelper.IsValid(d)) {
   this.cssFileName = System.IO.Path.GetFileName(d);
   this.cssFileName = System.IO.Path.ChangeExtension(this.cssFileName, StringTable2.Lookup(-2076256566));
  }
  else {
   this.cssFileName = null;
  }
  string x = GetCssFolder(e);
  this.outputLocation = new OutputLocation(d, null, x, e.ResourceFolderAlias, StringTable2.Lookup(-2076256569), false, true);
 }

 internal override string CssHref {
  get {
   if (this.cssFileName == null)
    return null;
   return this.outputLocation.ResolveFileName(this.cssFileName);
  }
 }

 protected override void WriteContent(string d) {
  // The directory is created before writing, and any existing stylesheet file with that name is
  // overwritten.
  this.outputLocation.EnsureDirectory();
  using (System.IO.StreamWriter e = new System.IO.StreamWriter(this.outputLocation.CombineWithDirectory(this.cssFileName)))
   e.Write(d);
 }

 /// <summary>
 /// Prefers the directory part of the configured stylesheet path and falls back to ResourceFolder
 /// when that part is empty.
 /// </summary>
 private static string GetCssFolder(ZenbeMex.Saving.HtmlSaveOptions d) {
  if (d.CssStyleSheetFileName != string.Empty) {
   string e = System.IO.Path.GetDirectoryName(d.CssStyleSheetFileName);
   if (e != string.Empty)
    return e;
  }
  return d.ResourceFolder;
 }
}

internal sealed class IntPair2 {
 public int First;
 public int Second;
}

internal sealed class ScopedProvider : IExpandableHolder, IResolverHolder {
 protected readonly SourceOptions Source;
 protected readonly IResolver2 Store;

 /// <summary>
 /// The resolver is built once from the context and source options and is shared by every later
 /// Resolver call.
 /// </summary>
 public ScopedProvider(ExpressionContext d, SourceOptions e) {
  this.Source = e;
  this.Store = new vsy(d.aafm(e.agen()));
 }

 public BigNumber[] Expand(BigNumber d) {
  return GlyphResolver.bkmx(this.Source.agep(), d);
 }

 public IResolver2 Resolver {
  get {
   return this.Store;
  }
 }

 public bool IsReady {
  get {
   return true;
  }
 }
}

internal sealed class UnsupportedFeatureException2 : NamedBase2 {
 internal UnsupportedFeatureException2() : base(StringTable2.Lookup(-2076428306)) {
 }
}

internal sealed class StreamWrapper3 : NodeBase2 {
 private readonly ByteSource2 sequence;
 private readonly HeaderBlock header;

 private StreamWrapper3(ArgumentList d) {
  var e = d.Count;
  // Exactly two elements are required: the byte sequence first, then the header.
  if (e != 2)
   throw new ArgumentException(StringTable2.Lookup(-2077907819) + e, StringTable2.Lookup(-2077944007));
  this.sequence = ByteSource2.cqyu((object)d[0]);
  this.header = HeaderBlock.ewhj((object)d[1]);
 }

 public StreamWrapper3(byte[] d, int e) {
  this.sequence = ByteSequence.FromBytes(d);
  this.header = new HeaderBlock(e);
 }

 /// <summary>
 /// Returns null for null input and the same instance when it is already a StreamWrapper3; anything
 /// else is parsed as an argument list.
 /// </summary>
 public static StreamWrapper3 FromObject(Object d) {
  if (d == null)
   return null;
  if (d is StreamWrapper3 x)
   return x;
  return new StreamWrapper3(ArgumentList.FromObject(d));
 }

 public static StreamWrapper3 FromEncoding(SourceStream d, bool e) {
  return new StreamWrapper3(ArgumentList.FromStream(d, e));
 }

 public static StreamWrapper3 FromEncodingRaw(SourceStream d, bool e) {
  return new StreamWrapper3(ArgumentList.ReadFromStream(d, e));
 }

 public BigNumber GetInnerValue() {
  return this.header.ewhl();
 }

 public HeaderBlock GetTag() {
  return this.header;
 }

 public byte[] GetPayload() {
  return this.sequence.cqyw();
 }

 public ByteSource2 GetSequence() {
  return this.sequence;
 }

 public override AsnObject ToContainer() {
  return new ValueCollection2(this.sequence, this.header);
 }
}

internal sealed class LayoutHolder : WriterBase {
 private readonly ElementOptions options;

 public LayoutHolder(ElementOptions d) {
  this.options = d;
 }

 public override void Visit(IBinaryWriter d) {
  d.WriteStringEntry(StringTable2.Lookup(-2076952563), StringTable2.Lookup(-2076952515));
 }

 public override void VisitNode(Output d) {
  d.ejnl();
 }

 public override void VisitLeaf(Output d) {
  d.ejnm();
 }

 public override void VisitRange(int d, int e, Output x) {
  // Writes only the low 16 bits of the mapped value, high byte first, so 0x1234 is written as 0x12
  // followed by 0x34.
  int y = this.options.bkno(d);
  x.fbjt((byte)(y >> 8));
  x.fbjt((byte)y);
 }
}

internal sealed class DefaultCounter : SortableItem {
 public DefaultCounter() {
 }

 /// <summary>
 /// Always reports 0, and the setter discards its value.
 /// </summary>
 int SortableItem.aygr() {
  return 0;
 }

 void SortableItem.aygr(int d) {
 }
}

/// <summary>
/// Can be applied several times to the same target. The two keys are fixed at construction, while
/// the four text properties can be set by name.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.All, Inherited = false, AllowMultiple = true)]
internal sealed class MetadataAttribute2 : System.Attribute {
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private readonly string firstKey;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private readonly string secondKey;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private string comment;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private string description;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private string remarks;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 private string note;

 public MetadataAttribute2(string d, string e) {
  this.firstKey = d;
  this.secondKey = e;
 }

 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 public string FirstKey {
  get {
   return this.firstKey;
  }
 }

 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 public string SecondKey {
  get {
   return this.secondKey;
  }
 }

 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 public string Comment {
  get {
   return this.comment;
  }
  set {
   this.comment = value;
  }
 }

 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 public string Description {
  get {
   return this.description;
  }
  set {
   this.description = value;
  }
 }

 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 public string Remarks {
  get {
   return this.remarks;
  }
  set {
   this.remarks = value;
  }
 }

 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 public string Note {
  get {
   return this.note;
  }
  set {
   this.note = value;
  }
 }
}
