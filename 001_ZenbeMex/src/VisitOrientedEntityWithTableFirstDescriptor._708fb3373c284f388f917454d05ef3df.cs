/*
 * Holds several unrelated internal helpers. RuleDetector visits shape items and turns thin shapes
 * into horizontal and vertical segments, then sorts and merges them. RowFilterPass runs each
 * component's rows through filter delegates into block buffers and hands them to an encoder one
 * MCU at a time; it can also keep them in per-component buffers and replay them, and it resumes
 * where the encoder stopped. HtmlDocumentImporter parses MIME text, registers binary parts as
 * resource overrides, and imports HTML, text and image parts through a document builder. The
 * remaining classes are a SecureString-backed byte store, colour arithmetic, a size-and-rotation
 * equality key, and a settings subclass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
internal sealed partial class RuleDetector : INodeVisitor2, IAcceptanceRule
{
/// <summary>
/// Segments found for the figure being visited. CanAccept creates this list anew for each figure,
/// and CanDecline drains it into blocks or flaggedBlocks.
/// </summary>
private List<Segment3> currentSegments;
private readonly ItemOrderComparer comparer = new ItemOrderComparer();
/// <summary>
/// Horizontal segments (any axis other than Vertical) gathered from all items. ProcessRules sorts
/// and merges this list.
/// </summary>
private List<Segment3> blocks = new List<Segment3>();
/// <summary>
/// Vertical segments, filled by DistributeSegments. They are kept apart from blocks so that merging
/// only ever combines segments of one axis.
/// </summary>
private List<Segment3> flaggedBlocks = new List<Segment3>();
private FillSource2 fill;
private NodeWriter2 writer;
/// <summary>
/// Item whose visit is running now. ProcessRules sets it before each Accept call so that every new
/// segment records the item that produced it.
/// </summary>
private ShapeItem currentItem;
public RuleDetector()
{
}
internal IEnumerable<Segment3> GetBlocks()
{
return blocks;
}
internal IEnumerable<Segment3> GetFlaggedBlocks()
{
return flaggedBlocks;
}
/// <summary>
/// Takes the writer and fill from the shape before base.Attach runs, so CanHandle can read them
/// when it is called back. currentItem is cleared so that no segment is tagged with an item from an
/// earlier run.
/// </summary>
public override void Attach(DrawingShape shape)
{
writer = shape.GetWriter();
fill = shape.GetFill();
shape.GetRuleSet().AddRule((IAcceptanceRule)this);
base.Attach(shape);
currentItem = null;
}
/// <summary>
/// Only solid fills count here: the shape's own fill is preferred, and the writer's fill is the
/// fallback. Transparent and white fills are ignored. The writer's line width pads the bounds, so a
/// stroked path also counts as thin. This relies on CanAccept having already created
/// currentSegments.
/// </summary>
public bool CanHandle(PathShape3 path)
{
SolidFill solidFill = fill as SolidFill ?? writer?.GetFill() as SolidFill;
float lineWidth = writer?.GetLineWidth() ?? 0f;
if (solidFill != null && !solidFill.GetColor().IsTransparent() && solidFill.GetColor() != ColorValue2.White)
{
AddThinRectangle(path.GetPoints().ToArray(), lineWidth, new List<ShapeItem> { currentItem });
}
return true;
}
public bool CanAccept(PathFigure figure)
{
currentSegments = new List<Segment3>();
return true;
}
/// <summary>
/// When no stroked path in the figure gave a segment, the figure's own points are tried once more
/// with zero padding. In either case the figure's segments are then moved to the two result lists.
/// </summary>
public bool CanDecline(PathFigure figure)
{
if (currentSegments.Count == 0)
{
PointF[] points = CollectPoints(figure);
AddThinRectangle(points, 0f, new List<ShapeItem> { currentItem });
}
DistributeSegments();
return true;
}
public bool CanProcess(BezierSegment2 segment)
{
return true;
}
/// <summary>
/// A null sequence leaves both lists untouched. After all items are visited, each list is sorted,
/// because MergeCollinear only joins neighbours in sorted order. Segments that
/// PredicateCache.IsEmptyBlock matches are removed last, after merging.
/// </summary>
internal void ProcessRules(IEnumerable<ShapeItem> items)
{
if (items == null)
{
return;
}
foreach (ShapeItem item in items)
{
currentItem = item;
item.Accept((INodeVisitor2)this);
}
flaggedBlocks.Sort(comparer);
blocks.Sort(comparer);
flaggedBlocks = new List<Segment3>(MergeCollinear(flaggedBlocks));
blocks = new List<Segment3>(MergeCollinear(blocks));
RemoveEmpty(flaggedBlocks);
RemoveEmpty(blocks);
}
private void RemoveEmpty(List<Segment3> segments)
{
// The delegate is created once, on first use, and then reused from the static field.
segments.RemoveAll(PredicateCache.EmptyBlockPredicate ?? (PredicateCache.EmptyBlockPredicate = PredicateCache.Instance.IsEmptyBlock));
}
/// <summary>
/// Walks the sorted list with a one-item lookahead. The loop runs to Count, so at the last step
/// next is null and the final run is flushed. Segments that FloatComparer finds equal (with
/// argument 1.0) in both position and thickness form a run. A segment lying inside the run is
/// absorbed. A segment starting at most 10 past the run's end extends it. Example: [0,50] followed
/// by [55,80] becomes [0,80], but [0,50] followed by [70,90] stays as two segments.
/// </summary>
private IEnumerable<Segment3> MergeCollinear(List<Segment3> segments)
{
List<Segment3> merged = new List<Segment3>();
if (segments.Count != 0)
{
float start = segments[0].GetStart();
float end = segments[0].GetEnd();
int sourceIndex = -1;
for (int i = 1; i <= segments.Count; i++)
{
Segment3 next = ((i < segments.Count) ? segments[i] : null);
Segment3 current = segments[i - 1];
// The merged segment keeps the highest source index among the segments it absorbed. The index is
// reset to -1 after each flush.
sourceIndex = Math.Max(sourceIndex, current.GetSourceIndex());
if (next != null && FloatComparer.AreEqual(current.GetPosition(), next.GetPosition(), 1.0) && FloatComparer.AreEqual(current.GetThickness(), next.GetThickness(), 1.0))
{
if (next.GetStart() >= start && next.GetEnd() <= end)
{
sourceIndex = Math.Max(sourceIndex, next.GetSourceIndex());
continue;
}
if (next.GetStart() - end <= 10f)
{
sourceIndex = Math.Max(sourceIndex, next.GetSourceIndex());
end = next.GetEnd();
continue;
}
}
// The output takes its position, thickness and axis from the last segment of the run, and its
// colour is the default.
merged.Add(Segment3.Create(current.GetPosition(), start, end, current.GetThickness(), current.GetAxis(), default(Color), sourceIndex));
sourceIndex = -1;
if (next != null)
{
start = next.GetStart();
end = next.GetEnd();
}
}
}
MergeAdjacent(merged);
return merged;
}
/// <summary>
/// Sorts again and joins neighbours whose start, end and position match under FloatComparer with
/// argument 5, so two parallel strokes become one thick one. After a merge the index stays put, so
/// the merged segment is compared with the one that now follows it.
/// </summary>
private void MergeAdjacent(List<Segment3> segments)
{
if (segments.Count == 0)
{
return;
}
segments.Sort(comparer);
Segment3 previous = segments[0];
int index = 1;
while (index < segments.Count)
{
Segment3 current = segments[index];
if (FloatComparer.AreEqual(previous.GetStart(), current.GetStart(), 5) && FloatComparer.AreEqual(previous.GetEnd(), current.GetEnd(), 5) && FloatComparer.AreEqual(previous.GetPosition(), current.GetPosition(), 5))
{
// The new thickness runs from the lower edge of previous to the upper edge of current. Example:
// position 10 with thickness 2 (edges 9 to 11) and position 12 with thickness 2 (edges 11 to 13)
// give thickness 13 - 9 = 4, centred at 9 + 2 = 11.
float thickness = current.GetPosition() + current.GetThickness() / 2f - (previous.GetPosition() - previous.GetThickness() / 2f);
segments[index - 1] = Segment3.Create(previous.GetPosition() - previous.GetThickness() / 2f + thickness / 2f, Math.Min(previous.GetStart(), current.GetStart()), Math.Max(previous.GetEnd(), current.GetEnd()), thickness, current.GetAxis(), default(Color), Math.Max(previous.GetSourceIndex(), current.GetSourceIndex()));
segments.RemoveAt(index);
previous = segments[index - 1];
}
else
{
previous = current;
index++;
}
}
}
/// <summary>
/// Gathers the points of every PathShape3 segment in the figure and drops a point that repeats the
/// one before it. The check restarts for each shape, so a repeat across two shapes is kept.
/// </summary>
private PointF[] CollectPoints(PathFigure figure)
{
List<PointF> list = new List<PointF>();
for (int i = 0; i < figure.GetSegmentCount(); i++)
{
if (figure.GetSegments()[i] is PathShape3 pathShape)
{
PointF? previous = null;
for (int j = 0; j < pathShape.GetPoints().GetCount(); j++)
{
PointF point = pathShape.GetPoints()[j];
PointF previousValue = previous.GetValueOrDefault();
if (!previous.HasValue || previousValue != point)
{
previous = point;
list.Add(previous.Value);
}
}
}
}
return list.ToArray();
}
/// <summary>
/// Shapes whose bounds are more than 5 on both sides are not thin and are skipped. A RectangleF
/// with zero width or height counts as empty and is skipped too. A box that is nearly square
/// (within 0.1) gives both a horizontal and a vertical segment. Otherwise the longer side decides
/// the axis. Example: bounds of 100 by 2 with Top 0 give a horizontal segment from Left to Right at
/// y = 1 with thickness 2.
/// </summary>
private void AddThinRectangle(PointF[] points, float padding, IEnumerable<ShapeItem> items)
{
RectangleF bounds = GeometryHelpers.GetBoundsWithPadding(points, padding);
if (bounds.IsEmpty || (bounds.Width > 5f && bounds.Height > 5f))
{
return;
}
if (FloatComparer.AreEqual(bounds.Width, bounds.Height, 0.10000000149011612))
{
currentSegments.Add(Segment3.CreateHorizontal(bounds.Left, bounds.Right, bounds.Top + bounds.Height / 2f, bounds.Height, default(Color), items));
currentSegments.Add(Segment3.CreateVertical(bounds.Left + bounds.Width / 2f, bounds.Top, bounds.Bottom, bounds.Width, default(Color), items));
}
else if (bounds.Width > bounds.Height)
{
currentSegments.Add(Segment3.CreateHorizontal(bounds.Left, bounds.Right, bounds.Top + bounds.Height / 2f, bounds.Height, default(Color), items));
}
else
{
currentSegments.Add(Segment3.CreateVertical(bounds.Left + bounds.Width / 2f, bounds.Top, bounds.Bottom, bounds.Width, default(Color), items));
}
}
private void DistributeSegments()
{
foreach (Segment3 item in currentSegments)
{
if (item.GetAxis() == AxisKind3.Vertical)
{
flaggedBlocks.Add(item);
}
else
{
blocks.Add(item);
}
}
}
[Serializable]
private sealed partial class PredicateCache
{
public static Predicate<Segment3> EmptyBlockPredicate;
public static readonly PredicateCache Instance = new PredicateCache();
public PredicateCache()
{
}
}
}
/// <summary>
/// Passes block rows to layout.Encoder, one MCU row group per Load(input) call. The mode set by
/// Load(ChunkMode) picks the path. rowStart and columnStart record where the encoder last returned
/// false, so the next call resumes at that same MCU.
/// </summary>
internal sealed class RowFilterPass : ILoader
{
private int currentRow;
private int columnStart;
private int rowStart;
private int rowEnd;
/// <summary>
/// In unbuffered mode blockRows[k] is a view that begins at shared buffer k, so blockRows[k][m] is
/// the same object as blockRows[k + m][0]. The padding code in ProcessDirect depends on this
/// aliasing.
/// </summary>
private ShortBuffer[][] blockRows = new ShortBuffer[10][];
private JaggedBuffer<ShortBuffer>[] buffers = new JaggedBuffer<ShortBuffer>[10];
private ChunkMode mode;
private ImageLayout layout;
public RowFilterPass(ImageLayout layout, bool buffered)
{
this.layout = layout;
// Buffered mode gives each component a sample buffer, with both dimensions rounded up by
// ArrayHelper2.RoundUp to the component's block grouping. blockRows is left as arrays of nulls,
// because ProcessFromBuffer replaces its entries before each use.
if (buffered)
{
for (int i = 0; i < layout.ComponentCount; i++)
{
buffers[i] = ContextBase5.CreateSampleBuffer(ArrayHelper2.RoundUp(layout.GetComponents()[i].OutlineLevel(), layout.GetComponents()[i].RightIndent()), ArrayHelper2.RoundUp(layout.GetComponents()[i].heightInBlocks, layout.GetComponents()[i].SpaceBefore()));
buffers[i].SetObserver(layout);
}
return;
}
ShortBuffer[] shared = new ShortBuffer[10];
for (int j = 0; j < 10; j++)
{
shared[j] = new ShortBuffer();
}
for (int k = 0; k < 10; k++)
{
blockRows[k] = new ShortBuffer[10 - k];
for (int l = k; l < 10; l++)
{
blockRows[k][l - k] = shared[l];
}
}
// A null first buffer marks unbuffered mode. Load(ChunkMode) checks this field against the
// requested mode.
buffers[0] = null;
}
/// <summary>
/// PassThrough needs unbuffered construction, while SaveAndPass and ReplayBuffer need buffers. Any
/// mismatch, and any other mode value, is passed to layout.ReportError. The row counters are reset
/// before the mode is stored.
/// </summary>
public void Load(ChunkMode mode)
{
currentRow = 0;
ResetRowState();
switch (mode)
{
case ChunkMode.PassThrough:
if (buffers[0] != null)
{
layout.ReportError(ErrorCode4.BadBufferMode);
}
break;
case ChunkMode.SaveAndPass:
if (buffers[0] == null)
{
layout.ReportError(ErrorCode4.BadBufferMode);
}
break;
case ChunkMode.ReplayBuffer:
if (buffers[0] == null)
{
layout.ReportError(ErrorCode4.BadBufferMode);
}
break;
default:
layout.ReportError(ErrorCode4.BadBufferMode);
break;
}
this.mode = mode;
}
/// <summary>
/// Any mode other than the three known ones returns false without doing any work.
/// </summary>
public bool Load(byte[][][] input)
{
return mode switch
{
ChunkMode.PassThrough => ProcessDirect(input),
ChunkMode.SaveAndPass => ProcessBuffered(input),
ChunkMode.ReplayBuffer => ProcessFromBuffer(),
_ => false,
};
}
/// <summary>
/// For every MCU in the pending range, each scan component's blocks are filled by its filter
/// delegate and then passed to ProcessMcu. Blocks beyond the right edge or below the component's
/// tableDepth on the last row are dummies. They are zeroed, and their first value is copied from
/// the block to their left.
/// </summary>
private bool ProcessDirect(byte[][][] input)
{
int lastColumn = layout.McusPerRow - 1;
int lastRow = layout.TotalMcuRows - 1;
for (int row = rowStart; row < rowEnd; row++)
{
for (int column = columnStart; column <= lastColumn; column++)
{
int blockIndex = 0;
for (int c = 0; c < layout.ScanComponentCount; c++)
{
ParagraphFormat4 component = layout.GetComponents()[layout.ScanComponentIndexes[c]];
SampleDownsampler.FilterDelegate filter = layout.Downsampler.Methods[component.LeftIndent()];
// The last MCU column may hold fewer real blocks. Example: mcuBlocks 2 and lastMcuBlocks 1 leave
// one dummy block in that column.
int blockCount = ((column < lastColumn) ? component.mcuBlocks : component.lastMcuBlocks);
int startColumn = column * component.numberingIndex;
int sampleRow = row * component.rowStep;
for (int y = 0; y < component.borderIndex; y++)
{
if (currentRow < lastRow || row + y < component.tableDepth)
{
filter(component, input[component.LeftIndent()], blockRows[blockIndex], sampleRow, startColumn, blockCount);
if (blockCount < component.mcuBlocks)
{
for (int m = 0; m < component.mcuBlocks - blockCount; m++)
{
// Because of the aliasing set up in the constructor, clearing blockRows[blockIndex +
// blockCount][m] clears shared buffers blockIndex + blockCount onward, which are exactly the dummy
// blocks.
Array.Clear(blockRows[blockIndex + blockCount][m].Samples, 0, blockRows[blockIndex + blockCount][m].Samples.Length);
}
for (int n = blockCount; n < component.mcuBlocks; n++)
{
blockRows[blockIndex + n][0][0] = blockRows[blockIndex + n - 1][0][0];
}
}
}
else
{
for (int m = 0; m < component.mcuBlocks; m++)
{
Array.Clear(blockRows[blockIndex][m].Samples, 0, blockRows[blockIndex][m].Samples.Length);
}
for (int n = 0; n < component.mcuBlocks; n++)
{
blockRows[blockIndex + n][0][0] = blockRows[blockIndex - 1][0][0];
}
}
blockIndex += component.mcuBlocks;
sampleRow += component.rowStep;
}
}
// On a false result the position is saved and the method returns, so the current row is not
// advanced and this MCU is sent again on the next call.
if (!layout.Encoder.ProcessMcu(blockRows))
{
rowStart = row;
columnStart = column;
return false;
}
}
columnStart = 0;
}
currentRow++;
ResetRowState();
return true;
}
/// <summary>
/// Fills the buffer rows for the current row group of every component, then sends them as
/// ProcessFromBuffer would. On the last group only heightInBlocks modulo the group height rows are
/// real, with 0 meaning a full group. Example: 10 block rows in groups of 4 leave 2 real rows.
/// </summary>
private bool ProcessBuffered(byte[][][] input)
{
int lastRow = layout.TotalMcuRows - 1;
for (int i = 0; i < layout.ComponentCount; i++)
{
ParagraphFormat4 component = layout.GetComponents()[i];
ShortBuffer[][] rows = buffers[i].GetSegment(currentRow * component.SpaceBefore(), component.SpaceBefore());
int rowCount;
if (currentRow < lastRow)
{
rowCount = component.SpaceBefore();
}
else
{
rowCount = component.heightInBlocks % component.SpaceBefore();
if (rowCount == 0)
{
rowCount = component.SpaceBefore();
}
}
int width = component.OutlineLevel();
int blockSize = component.RightIndent();
// Pads the width up to a multiple of blockSize. Example: width 10 with blockSize 4 gives 10 % 4 =
// 2, so the padding is 4 - 2 = 2 blocks.
int padding = width % blockSize;
if (padding > 0)
{
padding = blockSize - padding;
}
SampleDownsampler.FilterDelegate filter = layout.Downsampler.Methods[i];
for (int j = 0; j < rowCount; j++)
{
filter(component, input[i], rows[j], j * component.rowStep, 0, width);
if (padding <= 0)
{
continue;
}
// The block at index width is zeroed, and each padding block's first value is set to that of the
// last real block in the row.
Array.Clear(rows[j][width].Samples, 0, rows[j][width].Samples.Length);
short lastValue = rows[j][width - 1][0];
for (int k = 0; k < padding; k++)
{
rows[j][width + k][0] = lastValue;
}
}
if (currentRow != lastRow)
{
continue;
}
width += padding;
int groupCount = width / blockSize;
// On the last group, the rows below the image are zeroed across the padded width. In each group of
// blockSize blocks, every block takes the first value of the group's last block in the row above.
// Rows are filled in order, so each row copies values from the row just filled.
for (int l = rowCount; l < component.SpaceBefore(); l++)
{
for (int m = 0; m < width; m++)
{
Array.Clear(rows[l][m].Samples, 0, rows[l][m].Samples.Length);
}
int target = 0;
int source = 0;
for (int n = 0; n < groupCount; n++)
{
short value = rows[l - 1][source + blockSize - 1][0];
for (int k = 0; k < blockSize; k++)
{
rows[l][target + k][0] = value;
}
target += blockSize;
source += blockSize;
}
}
}
return ProcessFromBuffer();
}
/// <summary>
/// Points blockRows straight at blocks held in the component buffers; nothing is copied. Each entry
/// starts at the MCU's column and runs to the end of the buffer row. At most four scan components
/// fit in componentRows.
/// </summary>
private bool ProcessFromBuffer()
{
ShortBuffer[][][] componentRows = new ShortBuffer[4][][];
for (int i = 0; i < layout.ScanComponentCount; i++)
{
ParagraphFormat4 component = layout.GetComponents()[layout.ScanComponentIndexes[i]];
componentRows[i] = buffers[component.LeftIndent()].GetSegment(currentRow * component.SpaceBefore(), component.SpaceBefore());
}
for (int row = rowStart; row < rowEnd; row++)
{
for (int column = columnStart; column < layout.McusPerRow; column++)
{
int blockIndex = 0;
for (int c = 0; c < layout.ScanComponentCount; c++)
{
ParagraphFormat4 scanComponent = layout.GetComponents()[layout.ScanComponentIndexes[c]];
int startColumn = column * scanComponent.mcuBlocks;
for (int y = 0; y < scanComponent.borderIndex; y++)
{
for (int x = 0; x < scanComponent.mcuBlocks; x++)
{
int rowLength = componentRows[c][y + row].Length;
int first = startColumn + x;
blockRows[blockIndex] = new ShortBuffer[rowLength - first];
for (int k = first; k < rowLength; k++)
{
blockRows[blockIndex][k - first] = componentRows[c][y + row][k];
}
blockIndex++;
}
}
}
if (!layout.Encoder.ProcessMcu(blockRows))
{
rowStart = row;
columnStart = column;
return false;
}
}
columnStart = 0;
}
currentRow++;
ResetRowState();
return true;
}
/// <summary>
/// A scan with more than one component sends one MCU row per group. A single-component scan sends
/// the component's group height, or only tableDepth rows on the last group. Both resume positions
/// go back to zero.
/// </summary>
private void ResetRowState()
{
if (layout.ScanComponentCount > 1)
{
rowEnd = 1;
}
else if (currentRow < layout.TotalMcuRows - 1)
{
rowEnd = layout.GetComponents()[layout.ScanComponentIndexes[0]].SpaceBefore();
}
else
{
rowEnd = layout.GetComponents()[layout.ScanComponentIndexes[0]].tableDepth;
}
columnStart = 0;
rowStart = 0;
}
}
/// <summary>
/// Import must run first, because it sets up the resource loader, export options and builder that
/// every other method uses. Image and binary parts are registered as resource overrides before the
/// tree is walked, so HTML imported later can resolve references to them.
/// </summary>
internal sealed class HtmlDocumentImporter
{
/// <summary>
/// Parts that RegisterResources identified as images. ProcessAttachment uses this set for binary
/// parts that have no image header.
/// </summary>
private readonly UniqueSet<MimePart> imageParts = new UniqueSet<MimePart>();
/// <summary>
/// HTML and plain-text candidates gathered from one alternative or related multipart.
/// ProcessMultipart picks one of them and then clears the list.
/// </summary>
private readonly List<MimePart> alternatives = new List<MimePart>();
private readonly ZenbeMex.Loading.HtmlLoadOptions loadOptions;
private ZenbeMex.DocumentBuilder builder;
/// <summary>
/// Set after the first part is imported, so that InsertSeparator adds a rule only between parts.
/// </summary>
private bool hasContent;
private ResourceLoader3 resourceLoader;
private ExportOptions3 exportOptions;
internal HtmlDocumentImporter(ZenbeMex.Loading.HtmlLoadOptions loadOptions)
{
this.loadOptions = loadOptions;
}
internal void Import(System.IO.Stream stream, ZenbeMex.Document document)
{
string text = ReadRaw(stream);
resourceLoader = new ResourceLoader3(loadOptions.ResourceLoadingCallback, document.WarningCallback);
resourceLoader.ReadLimit(loadOptions.WebRequestTimeout);
exportOptions = loadOptions.CreateExportOptions();
MimePart root = MimeParser.Parse(text);
builder = new ZenbeMex.DocumentBuilder(document);
RegisterResources(root);
ProcessPart(root);
}
/// <summary>
/// The checks are tried in order. Multiparts recurse first. HTML comes next, wherever it sits.
/// Plain text counts as a candidate only under an alternative parent. Any other part under an
/// alternative or related parent only becomes a resource. A part under a mixed parent is treated as
/// an attachment.
/// </summary>
private void ProcessPart(MimePart part)
{
if (part.GetHeaders().GetMultipartKind() != 0)
{
ProcessMultipart(part);
}
else if (part.GetHeaders().IsHtml())
{
ProcessHtmlPart(part);
}
else if (part.GetHeaders().IsPlainText() && part.GetParent().GetHeaders().IsAlternative())
{
ProcessTextAlternative(part);
}
else if (part.GetParent().GetHeaders().IsAlternative() || part.GetParent().GetHeaders().IsRelated())
{
RegisterResource(part, null);
}
else if (part.GetParent().GetHeaders().IsMixed())
{
ProcessAttachment(part);
}
}
private void ProcessMultipart(MimePart part)
{
foreach (MimePart child in part.GetChildren())
{
if (child.GetHeaders().IsProcessable())
{
ProcessPart(child);
}
}
// The choice is made only at the outermost level, for an alternative or related part whose parent
// is mixed or top-level. Nested groups just add their candidates to the shared list.
if ((!part.GetParent().GetHeaders().IsMixed() && !part.GetParent().GetHeaders().IsTopLevel()) || (!part.GetHeaders().IsAlternative() && !part.GetHeaders().IsRelated()))
{
return;
}
if (alternatives.Count == 0)
{
throw new InvalidOperationException(StringTable2.Lookup(-2076254127));
}
MimePart startPart = FindStartPart(part.GetHeaders().GetStartId());
alternatives.Clear();
if (part.GetHeaders().GetLocation().Length != 0)
{
part.GetParent().SetLocation(startPart.GetHeaders().GetLocation());
}
if (startPart.GetHeaders().IsHtml())
{
ImportHtml(startPart);
}
else if (startPart.GetHeaders().IsPlainText())
{
ImportText(startPart);
}
}
/// <summary>
/// Prefers the candidate whose content ID matches, then the first HTML candidate, then the first
/// candidate of any kind. Callers make sure the list is not empty.
/// </summary>
private MimePart FindStartPart(string contentId)
{
if (StringHelper.IsValid(contentId))
{
foreach (MimePart item in alternatives)
{
if (item.GetHeaders().GetContentId() == contentId)
{
return item;
}
}
}
foreach (MimePart item2 in alternatives)
{
if (item2.GetHeaders().IsHtml())
{
return item2;
}
}
return alternatives[0];
}
private void ProcessHtmlPart(MimePart part)
{
if (part.GetHeaders().GetDisposition() == StringTable2.Lookup(-2076771404))
{
return;
}
RegisterResource(part, null);
MimePart parent = part.GetParent();
// The location is copied to the parent only when the part is under a mixed parent or is the first
// candidate. This keeps a later candidate from overwriting it.
if (parent.GetHeaders().IsMixed() || alternatives.Count == 0)
{
if (part.GetHeaders().GetLocation().Length != 0)
{
part.GetParent().SetLocation(part.GetHeaders().GetLocation());
}
}
if (parent.GetHeaders().IsAlternative() || parent.GetHeaders().IsRelated())
{
alternatives.Add(part);
}
if (parent.GetHeaders().IsMixed() || parent.GetHeaders().IsTopLevel())
{
ImportHtml(part);
}
}
private void ProcessTextAlternative(MimePart part)
{
if (part.GetHeaders().GetDisposition() != StringTable2.Lookup(-2076771404))
{
alternatives.Add(part);
}
}
private void RegisterResources(MimePart root)
{
foreach (MimePart item in root.GetAllParts())
{
if (item.GetHeaders().IsSinglePart())
{
MimeHeaders headers = item.GetHeaders();
if (headers.IsImage())
{
RegisterResource(item, null);
imageParts.Add(item);
}
if (headers.IsBinary() && headers.HasBody())
{
System.IO.MemoryStream content = item.GetContent();
if (ImageFormatDetector.IsImage(content))
{
RegisterResource(item, content);
imageParts.Add(item);
}
}
}
}
}
/// <summary>
/// A part with no body, or no readable content, is skipped. The same bytes are registered under
/// every key by which HTML might refer to the part: a prefixed content ID, the prefixed and bare
/// location, the raw location when it differs, two forms of relative path, and the alternate
/// location.
/// </summary>
private void RegisterResource(MimePart part, System.IO.MemoryStream content)
{
if (!part.GetHeaders().HasBody())
{
return;
}
System.IO.MemoryStream memoryStream = content ?? part.GetContent();
if (memoryStream == null)
{
return;
}
memoryStream.Position = 0L;
// GetBuffer can return an array longer than the stream, so the array is used only when the lengths
// match; otherwise an exact copy is taken.
byte[] array = memoryStream.GetBuffer();
if (array.Length != memoryStream.Length)
{
array = memoryStream.ToArray();
}
if (part.GetHeaders().GetContentId().Length != 0)
{
resourceLoader.AddOverride(StringTable2.Lookup(-2076745891) + part.GetHeaders().GetContentId(), array);
}
if (part.GetHeaders().GetLocation().Length != 0)
{
resourceLoader.AddOverride(StringTable2.Lookup(-2076745891) + part.GetHeaders().GetLocation(), array);
resourceLoader.AddOverride(part.GetHeaders().GetLocation(), array);
if (part.GetHeaders().GetLocation() != part.GetHeaders().GetRawLocation())
{
resourceLoader.AddOverride(part.GetHeaders().GetRawLocation(), array);
}
if (part.GetBaseLocation().Length != 0 && part.GetHeaders().GetLocation().StartsWith(part.GetBaseLocation(), StringComparison.Ordinal))
{
int index = part.GetBaseLocation().Length;
int locationLength = part.GetHeaders().GetLocation().Length;
while (index < locationLength && part.GetHeaders().GetLocation()[index] == '/')
{
index++;
}
if (index < locationLength)
{
string relative = part.GetHeaders().GetLocation().Substring(index);
resourceLoader.AddOverride(relative, array);
}
}
string relativeLocation = GetRelativeLocation(part.GetBaseLocation(), part.GetHeaders().GetLocation());
if (StringHelper.IsValid(relativeLocation))
{
resourceLoader.AddOverride(relativeLocation, array);
}
}
if (part.GetHeaders().GetAlternateLocation().Length != 0 && part.GetHeaders().GetAlternateLocation() != part.GetHeaders().GetLocation())
{
resourceLoader.AddOverride(part.GetHeaders().GetAlternateLocation(), array);
}
}
private void ProcessAttachment(MimePart part)
{
bool isImage = part.GetHeaders().IsImage() || (part.GetHeaders().IsBinary() && imageParts.Contains(part));
// Parts are skipped when their disposition matches the looked-up value and they are not renderable
// images. Non-images that have a file name and are not inline are also skipped.
if ((part.GetHeaders().GetDisposition() == StringTable2.Lookup(-2076771404) && (!isImage || !ImageFormatDetector.IsRenderable(part.GetContent()))) || (!isImage && StringHelper.IsValid(part.GetHeaders().GetFileName()) && !part.GetHeaders().IsInline()))
{
return;
}
if (isImage)
{
ImportImage(part);
}
else
{
ImportText(part);
}
}
/// <summary>
/// Ends a paragraph that already has content before adding the rule, so the rule gets a paragraph
/// of its own. Paragraph formatting is then reset for the next part.
/// </summary>
private void InsertSeparator()
{
if (hasContent)
{
if (builder.CurrentParagraph.HasChildNodes)
{
builder.InsertBreakCore(ZenbeMex.BreakType.ParagraphBreak, isEmpty: false);
}
builder.InsertHorizontalRule();
builder.ParagraphFormat.ClearFormatting();
}
}
private void ImportHtml(MimePart part)
{
string text = part.GetBaseLocation();
if (text.Length != 0)
{
// A base location that looks like a file name is reduced to its parent directory, so relative
// links resolve next to that file.
builder.Document.SetOriginalDirectory(UriPathHelper.IsFileNameLike(text) ? UriPathHelper.GetParentDirectory(text) : text);
}
System.Text.Encoding encoding = part.GetEncoding();
System.IO.MemoryStream memoryStream = part.GetContent();
if (memoryStream == null)
{
return;
}
InsertSeparator();
if (loadOptions.UseContentImporter())
{
new ContentImporter(resourceLoader).Import(memoryStream, encoding, builder.Document, encoding);
}
else
{
exportOptions.DocumentUri = part.GetHeaders().GetDocumentUri();
new HtmlLoader(exportOptions, ZenbeMex.LoadFormat.Mhtml, resourceLoader).Load(memoryStream, encoding, builder, keepOriginalDocumentSettings: false);
}
hasContent = true;
}
private void ImportText(MimePart part)
{
System.IO.MemoryStream memoryStream = part.GetContent();
if (memoryStream == null)
{
return;
}
InsertSeparator();
// When the charset gives no encoding, the StreamReader falls back to its default, which detects a
// byte order mark and otherwise reads UTF-8.
System.Text.Encoding encoding = EncodingHelper.GetEncodingByName(part.GetHeaders().GetCharset());
System.IO.StreamReader streamReader = ((encoding != null) ? new System.IO.StreamReader(memoryStream, encoding) : new System.IO.StreamReader(memoryStream));
builder.Write(streamReader.ReadToEnd());
hasContent = true;
}
private void ImportImage(MimePart part)
{
System.IO.MemoryStream memoryStream = part.GetContent();
if (memoryStream == null)
{
return;
}
ZenbeMex.Drawing.Shape shape;
if (ImageFormatDetector.IsImage(memoryStream))
{
InsertSeparator();
// Bytes that fail to load with ProcessingException7 are replaced by
// ImageCodecHelper.LoadProfileBytes. Parts not detected as images get the same substitute after a
// warning, so every branch produces a shape to centre.
try
{
shape = builder.InsertImage(memoryStream);
}
catch (ProcessingException7)
{
shape = builder.InsertImage(ImageCodecHelper.LoadProfileBytes());
}
}
else
{
WarningReporter2.Warn(GetWarningCallback(), ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Html, StringTable2.Lookup(-2076254050));
InsertSeparator();
shape = builder.InsertImage(ImageCodecHelper.LoadProfileBytes());
}
shape.ParentParagraph.GetFormat().SetAlignment(ZenbeMex.ParagraphAlignment.Center);
hasContent = true;
}
/// <summary>
/// Each byte becomes the char with the same code, so all 256 byte values map one to one into the
/// string, and MimeParser sees the raw bytes no matter what charsets the parts declare.
/// </summary>
private static string ReadRaw(System.IO.Stream stream)
{
System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
byte[] array = new byte[4096];
int count = stream.Read(array, 0, array.Length);
while (count > 0)
{
for (int i = 0; i < count; i++)
{
stringBuilder.Append((char)array[i]);
}
count = stream.Read(array, 0, array.Length);
}
return stringBuilder.ToString();
}
private static string GetRelativeLocation(string baseLocation, string location)
{
if (!UriPathHelper.HasUriScheme(baseLocation) || !UriPathHelper.HasUriScheme(location))
{
return null;
}
string[] baseParts = baseLocation.Split('/');
string[] locationParts = location.Split('/');
System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
for (int i = 0; i < baseParts.Length && i < locationParts.Length && baseParts[i] == locationParts[i]; i++)
{
stringBuilder.Append(baseParts[i]);
stringBuilder.Append('/');
}
string commonPrefix = stringBuilder.ToString();
if (!StringHelper.IsValid(commonPrefix))
{
return null;
}
if (commonPrefix.Length >= location.Length)
{
return location;
}
return location.Substring(commonPrefix.Length);
}
private ZenbeMex.IWarningCallback GetWarningCallback()
{
return builder.Document.WarningCallback;
}
}
/// <summary>
/// Byte values are kept as characters of a SecureString, each stored one above the byte. ReadBit
/// returns the count of stored characters.
/// </summary>
internal sealed class SecurePasswordBuffer : IBitReader, IDisposable
{
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private System.Security.SecureString secureChars = new System.Security.SecureString();
public SecurePasswordBuffer()
{
}
[System.Runtime.CompilerServices.SpecialName]
public int ReadBit()
{
return secureChars.Length;
}
public IBitReader Clone()
{
return new SecurePasswordBuffer();
}
public void ReadBits(int index, out byte value)
{
if (index < 0 || index >= ReadBit())
{
throw new ArgumentOutOfRangeException();
}
IntPtr ptr = IntPtr.Zero;
char c = '\0';
try
{
// The string is copied to unmanaged memory only long enough to read one UTF-16 unit at byte offset
// index * 2. The finally block zeroes and frees that memory, even when decoding throws.
ptr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(secureChars);
c = (char)System.Runtime.InteropServices.Marshal.ReadInt16(ptr, index * 2);
value = Decode(c, index);
}
finally
{
VolatileHelper.VolatileRead(ref c);
if (ptr != IntPtr.Zero)
{
System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(ptr);
}
}
}
/// <summary>
/// An index inside the string overwrites that character, and an index at the end appends. An index
/// past the end first pads with encoded zeros. Example: at length 2, writing index 4 appends zero
/// bytes at 2 and 3, then the value.
/// </summary>
public void WriteBits(int index, ref byte value)
{
int length = secureChars.Length;
while (true)
{
if (length > index)
{
secureChars.SetAt(index, Encode(value, index));
break;
}
if (length == index)
{
secureChars.AppendChar(Encode(value, length));
break;
}
secureChars.AppendChar(Encode(0, length));
length++;
}
}
/// <summary>
/// Example: byte 0 is stored as char 1 and byte 255 as char 256. Decode subtracts the one again.
/// </summary>
private static char Encode(byte value, int index)
{
return (char)(value + 1);
}
private static byte Decode(char value, int index)
{
return (byte)(value - 1);
}
public void Align()
{
secureChars.Clear();
}
public void Dispose()
{
secureChars.Dispose();
secureChars = null;
}
}
internal static class ColorMath
{
/// <summary>
/// Blends the foreground over the background using the foreground's alpha, and the result is fully
/// opaque. Example: alpha 128 gives a weight of about 0.502, so red 255 over red 0 gives 128.
/// </summary>
public static ColorValue2 MixColors(ColorValue2 foreground, ColorValue2 background)
{
float alpha = (float)foreground.GetAlpha() / 255f;
int r = Lerp(background.GetRed(), foreground.GetRed(), alpha);
int g = Lerp(background.GetGreen(), foreground.GetGreen(), alpha);
int b = Lerp(background.GetBlue(), foreground.GetBlue(), alpha);
return new ColorValue2(255, r, g, b);
}
private static int Lerp(int from, int to, float amount)
{
return MathUtil.RoundToInt((float)from + amount * (float)(to - from));
}
public static ColorValue2 LerpColor(ColorValue2 from, ColorValue2 to, float amount)
{
amount = MathUtil.Clamp(amount, 0f, 1f);
return new ColorValue2(LerpChannel(from.GetAlpha(), to.GetAlpha(), amount), LerpChannel(from.GetRed(), to.GetRed(), amount), LerpChannel(from.GetGreen(), to.GetGreen(), amount), LerpChannel(from.GetBlue(), to.GetBlue(), amount));
}
/// <summary>
/// Unlike Lerp, this version truncates instead of rounding, and returns equal endpoints unchanged.
/// </summary>
private static int LerpChannel(int from, int to, float amount)
{
if (to == from)
{
return from;
}
return (int)((float)from + (float)(to - from) * amount);
}
public static byte[] RgbToCmyk(byte red, byte green, byte blue)
{
byte[] array = new byte[4];
float r = (float)(int)red / 255f;
float g = (float)(int)green / 255f;
float b = (float)(int)blue / 255f;
// Pure black (black equal to 1) takes the else branch, which avoids dividing by zero in 1 - black.
// Example: red (255, 0, 0) gives black 0, so the result is cyan 0, magenta 255, yellow 255, black
// 0.
float black = MathUtil.Min(new float[] { 1f - r, 1f - g, 1f - b });
if (black != 1f)
{
float cyan = (1f - r - black) / (1f - black);
float magenta = (1f - g - black) / (1f - black);
float yellow = (1f - b - black) / (1f - black);
array[0] = (byte)(cyan * 255f);
array[1] = (byte)(magenta * 255f);
array[2] = (byte)(yellow * 255f);
array[3] = (byte)(black * 255f);
}
else
{
array[0] = (array[1] = (array[2] = 0));
array[3] = (byte)(black * 255f);
}
return array;
}
/// <summary>
/// Reads field index of width bitCount from a byte, wrapping at 8 bits. Example: value 180
/// (10110100), index 1 and bitCount 2 give shift 2 and mask 3, so (180 &amp; 12) &gt;&gt; 2 = 1.
/// </summary>
public static int ReadBits(byte value, int index, int bitCount)
{
int shift = index * bitCount % 8;
int mask = (1 << bitCount) - 1;
return (value & (mask << shift)) >> shift;
}
/// <summary>
/// The channels are returned in blue, green, red, alpha order, each scaled to the range 0 to 1.
/// </summary>
public static float[] ToNormalizedArray(ColorValue2 color)
{
return new float[4]
{
(float)color.GetBlue() / 255f,
(float)color.GetGreen() / 255f,
(float)color.GetRed() / 255f,
(float)color.GetAlpha() / 255f
};
}
public static bool IsNearlyGray(ColorValue2 color)
{
return IsNearGray(color.GetRed(), color.GetGreen(), color.GetBlue());
}
/// <summary>
/// Checks only red against green and green against blue, so red and blue may differ by up to 18.
/// Example: (100, 109, 118) counts as near gray.
/// </summary>
public static bool IsNearGray(int red, int green, int blue)
{
if (Math.Abs(red - green) < 10)
{
return Math.Abs(green - blue) < 10;
}
return false;
}
}
internal sealed class ImageSizeKey
{
private readonly int width;
private readonly int height;
private readonly int rotation;
private ImageSizeKey(int width, int height, int rotation)
{
this.width = width;
this.height = height;
this.rotation = rotation;
}
/// <summary>
/// Width, height and rotation in degrees are truncated to whole numbers, so shapes that differ only
/// in fractions give equal keys.
/// </summary>
public static ImageSizeKey FromShape(ShapeTransform2 transform)
{
return new ImageSizeKey((int)transform.GetWidth(), (int)transform.GetHeight(), (int)transform.GetRotation().GetDegrees());
}
public static ImageSizeKey FromSize(SizeF size, Angle angle)
{
return new ImageSizeKey(UnitConverter.ToPixels(size.Width), UnitConverter.ToPixels(size.Height), (int)angle.GetDegrees());
}
protected bool IsSameAs(ImageSizeKey other)
{
if (width == other.width && height == other.height)
{
return rotation == other.rotation;
}
return false;
}
public override bool Equals(object obj)
{
if (obj == null)
{
return false;
}
if (ReferenceEquals(this, obj))
{
return true;
}
// Keys of different runtime types never compare equal, even when their fields match.
if (obj.GetType() != GetType())
{
return false;
}
return IsSameAs((ImageSizeKey)obj);
}
public override int GetHashCode()
{
// Combines the three fields with the multiplier 397. Equal keys always get equal hashes, which is
// what hashed collections need.
return (width * 397 ^ height) * 397 ^ rotation;
}
}
internal sealed class DefaultSettings2 : TripleKeyBase
{
internal DefaultSettings2()
: base(StringTable2.Lookup(-2076440430), StringTable2.Lookup(-2076440391), StringTable2.Lookup(-2076440358), StringTable2.Lookup(-2076440463))
{
}
}
