/// <summary>
/// Gathers low-level helpers for a document and graphics pipeline: stream copy and read routines
/// that share one default buffer size, a layout element that forwards most queries to a wrapped
/// text run and can draw it with a horizontal scale, a gamma lookup table, a writer that collects
/// table-cell properties by numeric key before emitting them in a fixed order, a growable list of
/// points, and a password-based key generator. The draining, bounded and whole-stream reads all
/// funnel into the synchronous CopyTo loop. The key generator builds its key, IV and MAC material
/// from the inherited salt, password and iteration count, telling them apart only by a one-byte
/// diversifier.
/// </summary>
internal static class StreamUtilities
{
/// <summary>
/// Chosen once per process: 4096 bytes when StringUtil.Is64Bit() reports true, otherwise 1024.
/// </summary>
private static readonly int BufferSize = StringUtil.Is64Bit() ? 4096 : 1024;
public static int GetDefaultBufferSize()
{
return BufferSize;
}

public static void CopyTo(System.IO.Stream source, System.IO.Stream destination)
{
CopyTo(source, destination, GetDefaultBufferSize());
}

/// <summary>
/// Reads until Read returns 0, writing only the bytes actually read, so a short final read of 300
/// bytes writes exactly 300. The destination is neither flushed nor rewound.
/// </summary>
public static void CopyTo(System.IO.Stream source, System.IO.Stream destination, int bufferLength)
{
byte[]
buffer = new byte[bufferLength];
int
read;
do
{
read = source.Read(buffer, 0, buffer.Length);
if (read > 0)
destination.Write(buffer, 0, read);
} while (read > 0);
}

public static System.Threading.Tasks.Task CopyToAsync(System.IO.Stream source, System.IO.Stream destination)
{
return CopyToAsync(source, destination, GetDefaultBufferSize());
}

public static System.Threading.Tasks.Task CopyToAsync(System.IO.Stream source, System.IO.Stream destination, int bufferLength)
{
return CopyToAsync(source, destination, bufferLength, System.Threading.CancellationToken.None);
}

public static System.Threading.Tasks.Task CopyToAsync(System.IO.Stream source, System.IO.Stream destination, System.Threading.CancellationToken token)
{
return CopyToAsync(source, destination, GetDefaultBufferSize(), token);
}

/// <summary>
/// Same loop as the synchronous CopyTo, but the token is passed to both the read and the write, so
/// cancellation can stop the copy between chunks or during a chunk.
/// </summary>
public static async System.Threading.Tasks.Task CopyToAsync(System.IO.Stream source, System.IO.Stream destination, int bufferLength, System.Threading.CancellationToken token)
{
byte[]
buffer = new byte[bufferLength];
int
read;
do
{
read = await source.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false);
if (read > 0)
await destination.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
} while (read > 0);
}

/// <summary>
/// Reads the source to its end and discards everything by writing to Stream.Null.
/// </summary>
public static void DrainStream(System.IO.Stream source)
{
CopyTo(source, System.IO.Stream.Null, GetDefaultBufferSize());
}

public static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
{
CopyStream(source, destination, GetDefaultBufferSize());
}

public static void CopyStream(System.IO.Stream source, System.IO.Stream destination, int bufferLength)
{
CopyTo(source, destination, bufferLength);
}

public static long CopyLimited(System.IO.Stream source, long limit, System.IO.Stream destination)
{
return CopyLimited(source, limit, destination, GetDefaultBufferSize());
}

/// <summary>
/// Wraps the source so that at most limit bytes can be read. The return value is limit minus what
/// the wrapper reports as left, so if the wrapper reports 40 left of a 100 limit, 60 is returned.
/// </summary>
public static long CopyLimited(System.IO.Stream source, long limit, System.IO.Stream destination, int bufferLength)
{
var limitedStream = new BoundedReadStream(source, limit);
CopyTo(limitedStream, destination, bufferLength);
return limit - limitedStream.GetRemaining();
}

public static byte[] ReadAllBytes(System.IO.Stream source)
{
System.IO.MemoryStream
memoryStream = new System.IO.MemoryStream();
CopyStream(source, memoryStream);
return memoryStream.ToArray();
}

public static byte[] ToByteArray(System.IO.MemoryStream memoryStream)
{
return memoryStream.ToArray();
}

/// <summary>
/// Returns up to count bytes; the array is shorter when the source ends first.
/// </summary>
public static byte[] ReadBytes(System.IO.Stream source, int count)
{
System.IO.MemoryStream
result = new System.IO.MemoryStream();
CopyLimited(source, count, result);
return result.ToArray();
}

public static int ReadFull(System.IO.Stream source, byte[] buffer)
{
return ReadFull(source, buffer, 0, buffer.Length);
}

/// <summary>
/// Stream.Read may return fewer bytes than asked, so this keeps reading until count bytes are
/// filled or a read returns 0. A return value below count therefore means the stream ended.
/// </summary>
public static int ReadFull(System.IO.Stream source, byte[] buffer, int offset, int count)
{
int
total = 0;
while (total < count)
{
int
read = source.Read(buffer, offset + total, count - total);
if (read < 1)
break;
total += read;
}

return total;
}

/// <summary>
/// Throws when the buffer is null, the offset is negative or past the end, or count does not fit in
/// what is left after offset.
/// </summary>
public static void ValidateRange(byte[] buffer, int offset, int count)
{
if (buffer == null)
{
throw new System.ArgumentNullException(StringTable.Get(1246205713));
}
int
available = buffer.Length - offset;
// OR-ing two ints is negative exactly when either has its sign bit set, so one test covers a
// negative offset and an offset past the end (length 10, offset 12 gives available -2).
if ((offset | available) < 0)
{
throw new System.ArgumentOutOfRangeException(StringTable.Get(1246205710));
}
int
remaining = available - count;
// Same trick for count: length 10, offset 4, count 7 gives available 6 and remaining -1, which
// throws.
if ((count | remaining) < 0)
{
throw new System.ArgumentOutOfRangeException(StringTable.Get(1246205691));
}
}

/// <summary>
/// Zeroes the buffer once the task finishes, whether it completed, faulted or was cancelled; the
/// task's exception still propagates to the caller.
/// </summary>
internal static async System.Threading.Tasks.Task ClearAfterTaskAsync(System.Threading.Tasks.Task task, byte[] buffer)
{
try
{
await task.ConfigureAwait(false);
}
finally
{
System.Array.Clear(buffer, 0, buffer.Length);
}
}

/// <summary>
/// Performs the write synchronously and wraps the outcome in a finished task. A token that is
/// already cancelled yields a cancelled task and nothing is written.
/// </summary>
internal static System.Threading.Tasks.Task WriteBufferAsync(System.IO.Stream destination, byte[] buffer, int offset, int count, System.Threading.CancellationToken token)
{
if (token.IsCancellationRequested)
{
return System.Threading.Tasks.Task.FromCanceled(token);
}

destination.Write(buffer, offset, count);
return System.Threading.Tasks.Task.CompletedTask;
}

/// <summary>
/// Copies the whole MemoryStream into buffer starting at offset and returns the byte count.
/// Convert.ToInt32 throws when the length exceeds int range.
/// </summary>
public static int WriteTo(System.IO.MemoryStream source, byte[] buffer, int offset)
{
int
count = System.Convert.ToInt32(source.Length);
// The wrapping MemoryStream has a fixed size, so its constructor rejects a buffer with fewer than
// count bytes after offset instead of writing past it.
source.WriteTo(new System.IO.MemoryStream(buffer, offset, count));
return count;
}
}

/// <summary>
/// Wraps a text run for layout. Colour, rotation, position and text come from the run, while
/// highlight, lock, group, scale, revision and clip state are kept here.
/// </summary>
internal sealed class TransformedElement: LayoutElement
{
private readonly ClusterRun source;
private bool highlighted;
private bool locked;
private readonly IFontMetrics parent;
private readonly System.Drawing.RectangleF? clipRegion;
private int? groupIndex;
private bool customTransform;
private int revision;
private float scale = 1f;

/// <summary>
/// The base element takes its bounds from the source run at construction time; later changes to the
/// run's bounds are not copied in.
/// </summary>
public TransformedElement(ClusterRun source, IFontMetrics parent, System.Drawing.RectangleF? clipRegion = null, int? groupIndex = null)
: base(source.GetBounds())
{
this.source = source;
this.clipRegion = clipRegion;
this.parent = parent;
this.SetGroupIndex(groupIndex);
}

public ClusterRun GetSource()
{
return this.source;
}

public string GetName()
{
return this.source.GetText();
}

public System.Drawing.PointF GetPosition()
{
return this.source.GetPosition();
}

public bool IsHighlighted()
{
return this.highlighted;
}

public void SetHighlighted(bool value)
{
this.highlighted = value;
}

public bool IsLocked()
{
return this.locked;
}

public void SetLocked(bool value)
{
this.locked = value;
}

public System.Drawing.PointF GetCenter()
{
return this.source.GetCenter();
}

public IFontMetrics GetParent()
{
return this.parent;
}

public ColorValue GetFill()
{
return this.source.GetFill();
}

public float GetRotation()
{
return this.source.GetRotation();
}

public bool HasShadow()
{
return this.source.HasShadow();
}

public ColorValue GetStroke()
{
return this.source.GetStroke();
}

public System.Drawing.RectangleF? GetClipRegion()
{
return this.clipRegion;
}

public int? GetGroupIndex()
{
return this.groupIndex;
}

public void SetGroupIndex(int? value)
{
this.groupIndex = value;
}

/// <summary>
/// A missing clip region yields RectangleF.Empty, unlike GetClipBoundsOrDefault, which falls back
/// to the element's bounding box.
/// </summary>
public System.Drawing.RectangleF GetClipBounds()
{
var
region = this.GetClipRegion();
if (region == null)
{
return System.Drawing.RectangleF.Empty;
}

return region.GetValueOrDefault();
}

public System.Drawing.RectangleF GetClipBoundsOrDefault()
{
var
region = this.GetClipRegion();
if (region == null)
{
return this.GetBoundingBox();
}

return region.GetValueOrDefault();
}

public float GetScale()
{
return this.scale;
}

public void SetScale(float value)
{
this.scale = value;
}

internal bool HasCustomTransform()
{
return this.customTransform;
}

internal void SetCustomTransform(bool value)
{
this.customTransform = value;
}

internal int GetRevision()
{
return this.revision;
}

internal void SetRevision(int value)
{
this.revision = value;
}

/// <summary>
/// Draws nothing when the element is locked or its stroke is fully transparent. Otherwise a scale
/// of exactly 1 draws the run directly, and any other scale draws it inside a temporary group
/// carrying a scaled transform.
/// </summary>
public override void Accept(NodeVisitor2 visitor)
{
if (!this.IsLocked() && this.GetStroke().GetAlpha() != 0)
{
if (this.GetScale() != 1f)
{
// The run's transform is cloned so that scaling does not alter it; a run with no transform is
// treated as the identity matrix.
var
matrix = this.source.GetTransform()?.Clone() ?? new AffineMatrix(1f, 0f, 0f, 1f, 0f, 0f);
// Only the first matrix entry is multiplied, so the scale is applied along one axis. With scale 2,
// an identity matrix and position (10, 5), the group transform becomes (2, 0, 0, 1, 10, 5).
float
m11 = this.GetScale() * matrix.GetM11();
float
m12 = matrix.GetM12();
float
m21 = matrix.GetM21();
float
m22 = matrix.GetM22();
System.Drawing.PointF
position = this.source.GetPosition();
float
offsetX = position.X;
position = this.source.GetPosition();
var
transform = new AffineMatrix(m11, m12, m21, m22, offsetX, position.Y);
var
group = new GroupShape4(null);
group.SetTransform(transform);
// The group transform now holds the source position, so the source is moved to the origin to avoid
// applying the offset twice. The source position is put back after drawing.
this.source.SetPosition(default(System.Drawing.PointF));
group.AddChild(this.source);
try
{
group.Accept(visitor);
}
finally
{
this.source.SetPosition(position);
}
}
else
{
// Unscaled runs keep their own position and transform, so no temporary group is needed.
this.source.Accept(visitor);
}
}
}

public override string ToString()
{
return this.source.GetText();
}
}

/// <summary>
/// Fills a lookup table with a power curve whose exponent is the first element of the shape.
/// </summary>
internal sealed class GammaCurveTable: ShortLookupTable
{
public GammaCurveTable(ArrayShape shape, int size, int maxValue)
: base(shape, size, maxValue)
{
double
gamma = ArrayShape.ToDouble(shape.GetElement(0));
for (int
i = 0; i < size; i++)
{
// Normalises i to 0..1, raises it to gamma, scales to maxValue and rounds half up through Floor(x
// + 0.5). For size 3, gamma 2 and maxValue 100 the table is 0, 25, 100.
Values[i] = (short)System.Math.Floor((System.Math.Pow((double)i / (size - 1), gamma) * maxValue) + 0.5);
}
}
}

internal static class TableCellFormatter
{
/// <summary>
/// Scans the cell's key/value pairs once, keeping the latest value for each recognised key, then
/// writes the collected values in a fixed order regardless of input order. Strict mode selects
/// different element names, and strict mode combined with HorizontalLast also swaps the left and
/// right names.
/// </summary>
private static void WriteCellProperties(BorderStyleTarget properties, ExportContext2 context)
{
int
key;
object
value;
var
writer = context.GetWriter();
bool
isStrict = context.IsStrict();
bool
useStartEnd = isStrict && context.GetMode() == ExportMode3.HorizontalLast;
ZenbeMex.Tables.PreferredWidth
width = null;
string
horizontalMerge = null;
string
verticalMerge = null;
ZenbeMex.Border
topBorder = null;
ZenbeMex.Border
leftBorder = null;
ZenbeMex.Border
bottomBorder = null;
ZenbeMex.Border
rightBorder = null;
ZenbeMex.Border
diagonalDownBorder = null;
ZenbeMex.Border
diagonalUpBorder = null;
ZenbeMex.Border
insideHorizontalBorder = null;
ZenbeMex.Border
insideVerticalBorder = null;
ZenbeMex.Shading
shading = null;
ZenbeMex.Tables.PreferredWidth
topMargin = null;
ZenbeMex.Tables.PreferredWidth
leftMargin = null;
ZenbeMex.Tables.PreferredWidth
bottomMargin = null;
ZenbeMex.Tables.PreferredWidth
rightMargin = null;
object
noWrap = null;
string
textDirection = null;
string
verticalAlignment = null;
object
hideMark = null;
object
fitText = null;
object
gridSpan = null;
// A key that appears twice is overwritten by its later value. Key 10010 and any unlisted key are
// skipped.
for (int
i = 0; i < properties.Count(); i++)
{
key = properties.GetKey(i);
value = properties.GetValue(i);
switch (key)
{
case 10010:
continue;

case 3020:
width = (ZenbeMex.Tables.PreferredWidth)value;
continue;

case 3040:
horizontalMerge = TableValueConverter.FormatCellMerge((ZenbeMex.Tables.CellMerge)value);
continue;

case 3030:
verticalMerge = TableValueConverter.FormatCellMerge((ZenbeMex.Tables.CellMerge)value);
continue;

case 3110:
topBorder = (ZenbeMex.Border)value;
continue;

case 3120:
leftBorder = (ZenbeMex.Border)value;
continue;

case 3130:
bottomBorder = (ZenbeMex.Border)value;
continue;

case 3140:
rightBorder = (ZenbeMex.Border)value;
continue;

case 3150:
diagonalDownBorder = (ZenbeMex.Border)value;
continue;

case 3160:
diagonalUpBorder = (ZenbeMex.Border)value;
continue;

case 3200:
insideHorizontalBorder = (ZenbeMex.Border)value;
continue;

case 3210:
insideVerticalBorder = (ZenbeMex.Border)value;
continue;

case 3170:
shading = (ZenbeMex.Shading)value;
continue;

case 3070:
topMargin = ZenbeMex.Tables.PreferredWidth.FromTwips((int)value);
continue;

case 3090:
leftMargin = ZenbeMex.Tables.PreferredWidth.FromTwips((int)value);
continue;

case 3080:
bottomMargin = ZenbeMex.Tables.PreferredWidth.FromTwips((int)value);
continue;

case 3100:
rightMargin = ZenbeMex.Tables.PreferredWidth.FromTwips((int)value);
continue;

case 3180:
// The stored value is the negation of the input flag.
noWrap = !(bool)value;
continue;

case 3220:
// A false flag leaves hideMark null, so only a true value is carried forward.
if (!(bool)value)
{
continue;
}

hideMark = true;
continue;

case 3190:
fitText = (bool)value;
continue;

case 3050:
textDirection = WordEnumConverter.FormatTextOrientation((ZenbeMex.TextOrientation)value, isStrict, context.GetMode());
continue;

case 3060:
verticalAlignment = TableValueConverter.FormatCellVerticalAlignment((ZenbeMex.Tables.CellVerticalAlignment)value);
continue;

// This is the only case that breaks out of the switch instead of continuing, so only key 3900
// reaches the gridSpan assignment below it.
case 3900:
break;

default:
continue;
}

// The value for key 3900 must be a boxed int, or this cast throws.
gridSpan = (int)value;
}

writer.WriteProperty(StringTable.Get(1247777952), width, useStartEnd);
// The span is written only when it exceeds 1 and the horizontal merge is not the particular merge
// value named in the table.
if (horizontalMerge != StringTable.Get(1247802040) && gridSpan != null && (int)gridSpan > 1)
{
writer.WriteProperty(StringTable.Get(1247777948), gridSpan);
}

string
horizontalMergeName = isStrict ? StringTable.Get(1247777916) : StringTable.Get(1247777923);
// One particular merge value is written as an empty element with no value; any other value,
// including null, goes through WriteProperty.
if (horizontalMerge == StringTable.Get(1247802026))
{
writer.WriteEmptyProperty(horizontalMergeName);
}
else
{
writer.WriteProperty(horizontalMergeName, horizontalMerge);
}

string
verticalMergeName = isStrict ? StringTable.Get(1247777886) : StringTable.Get(1247777901);
if (verticalMerge == StringTable.Get(1247802026))
{
writer.WriteEmptyProperty(verticalMergeName);
}
else
{
writer.WriteProperty(verticalMergeName, verticalMerge);
}

// Border names and values alternate in this array. Under useStartEnd the left and right borders
// are written under alternative names.
writer.WritePropertyGroup(StringTable.Get(1247777871), new object[]
{
StringTable.Get(1247777853), topBorder,
useStartEnd ? StringTable.Get(1247634594) : StringTable.Get(1247777833), leftBorder,
StringTable.Get(1247777828), bottomBorder,
useStartEnd ? StringTable.Get(1247777799) : StringTable.Get(1247777813), rightBorder,
StringTable.Get(1247775731), insideHorizontalBorder,
StringTable.Get(1247775715), insideVerticalBorder,
StringTable.Get(1247775699), diagonalDownBorder,
StringTable.Get(1247775693), diagonalUpBorder
});
writer.WriteShading(shading);
writer.WriteProperty(StringTable.Get(1247775679), noWrap);
// The four margins are written together as one group, with the same name switch as the borders.
writer.WriteProperty(StringTable.Get(1247775656), topMargin, leftMargin, bottomMargin, rightMargin, useStartEnd);
writer.WriteProperty(isStrict ? StringTable.Get(1247775625) : StringTable.Get(1247775642), textDirection);
writer.WriteProperty(StringTable.Get(1247775603), fitText);
writer.WriteProperty(StringTable.Get(1247775585), verticalAlignment);
writer.WriteProperty(StringTable.Get(1247775570), hideMark);
}
}

/// <summary>
/// A growable list of PointF values with the same grow, insert and remove rules as a typical
/// array-backed list: items holds the capacity and size counts the slots in use.
/// </summary>
internal sealed class PointFCollection
{
private System.Drawing.PointF[] items;
private int size;
/// <summary>
/// Never assigned, so it always holds the zero point; it overwrites a slot freed by RemoveAt.
/// </summary>
private static System.Drawing.PointF DefaultItem;
public PointFCollection()
{
this.items = EmptyItems;
}
public PointFCollection(int capacity)
{
ArgumentGuard.NotNegative(capacity, StringTable.Get(1247038791));
this.items = new System.Drawing.PointF[capacity];
}
public PointFCollection(System.Drawing.PointF[] points)
: this(points, true)
{
}
/// <summary>
/// With copy false the caller's array becomes the backing store, so later changes on either side
/// are visible to the other until the list grows.
/// </summary>
public PointFCollection(System.Drawing.PointF[] points, bool copy)
{
ArgumentGuard.NotNull(points, StringTable.Get(1247038768));
this.size = points.Length;
if (copy)
{
this.items = new System.Drawing.PointF[this.size];
points.CopyTo(this.items, 0);
}
else
{
this.items = points;
}
}
public PointFCollection(PointFCollection other)
{
ArgumentGuard.NotNull(other, StringTable.Get(1247038764));
// ToArray returns exactly size elements, so the copy starts with capacity equal to its count.
this.items = other.ToArray();
this.size = other.size;
}
private static readonly System.Drawing.PointF[] EmptyItems = new System.Drawing.PointF[0];
public static PointFCollection CreateWithCapacity()
{
return new PointFCollection(16);
}
public void Add(System.Drawing.PointF point)
{
this.EnsureCapacity(this.size + 1);
this.items[this.size++] = point;
}
public void AddRange(System.Drawing.PointF[] points)
{
this.InsertRange(this.size, points);
}
public void AddRange(PointFCollection other)
{
this.InsertRange(this.size, other);
}
private void CheckIndex(int index)
{
// Valid indexes are 0 to size - 1; CheckInsertIndex below also accepts size itself so items can be
// appended.
ArgumentGuard.InRange(index, 0, this.size - 1, StringTable.Get(1247038745));
}
private void CheckInsertIndex(int index)
{
ArgumentGuard.InRange(index, 0, this.size, StringTable.Get(1247038745));
}
private void CheckRange(int index, int count)
{
ArgumentGuard.NotNegative(index, StringTable.Get(1247038745));
ArgumentGuard.NotNegative(count, StringTable.Get(1247038741));
if (index + count > this.size)
{
throw new System.ArgumentException(StringTable.Get(1247038721));
}
}
public void Clear()
{
System.Array.Clear(this.items, 0, this.size);
this.size = 0;
}
public bool Contains(System.Drawing.PointF point)
{
// An empty list answers false without searching.
if ((this.size == 0))
{
return false;
}

return this.IndexOf(point) >= 0;
}
public void CopyTo(System.Drawing.PointF[] array)
{
this.CopyTo(array, 0);
}
public void CopyTo(System.Drawing.PointF[] array, int arrayIndex)
{
System.Array.Copy(this.items, 0, array, arrayIndex, this.size);
}
public void CopyTo(int index, System.Drawing.PointF[] array, int arrayIndex, int count)
{
this.CheckRange(index, count);
System.Array.Copy(this.items, index, array, arrayIndex, count);
}
private void EnsureCapacity(int min)
{
if (this.items.Length >= min)
{
return;
}
// Capacity starts at 4 and doubles, but jumps straight to min when doubling is not enough: with
// capacity 8, adding 20 items needs 28, and 16 falls short.
int
newCapacity = this.items.Length == 0 ? 4 : this.items.Length * 2;
if (newCapacity < min)
{
newCapacity = min;
}

this.SetCapacity(newCapacity);
}
public PointFCollection GetRange(int index, int count)
{
this.CheckRange(index, count);
PointFCollection
range = new PointFCollection(count);
System.Array.Copy(this.items, index, range.items, 0, count);
range.size = count;
return range;
}
public int IndexOf(System.Drawing.PointF point)
{
return this.IndexOf(point, 0);
}
public int IndexOf(System.Drawing.PointF point, int index)
{
// Searches from index to the end of the used slots.
return this.IndexOf(point, index, this.size - index);
}
public int IndexOf(System.Drawing.PointF point, int index, int count)
{
this.CheckRange(index, count);
return System.Array.IndexOf(this.items, point, index, count);
}
public void Insert(int index, System.Drawing.PointF point)
{
this.CheckInsertIndex(index);
this.EnsureCapacity(this.size + 1);
if (index < this.size)
{
System.Array.Copy(this.items, index, this.items, index + 1, this.size - index);
}
this.items[index] = point;
this.size++;
}
public void InsertRange(int index, System.Drawing.PointF[] points)
{
ArgumentGuard.NotNull(points, StringTable.Get(1247038768));
this.InsertItems(index, points, points.Length);
}
public void InsertRange(int index, PointFCollection other)
{
ArgumentGuard.NotNull(other, StringTable.Get(1247038764));
this.InsertItems(index, other.items, other.size);
}
/// <summary>
/// Opens a gap of count slots at index by shifting the tail right, then fills the gap.
/// </summary>
private void InsertItems(int index, System.Drawing.PointF[] points, int count)
{
this.CheckInsertIndex(index);
if (count == 0)
{
return;
}
this.EnsureCapacity(this.size + count);
if (index < this.size)
{
System.Array.Copy(this.items, index, this.items, index + count, this.size - index);
}
// When a list inserts itself, the source is the array just shifted, so the original contents are
// copied in two pieces: the part before index, then the part that was moved past the gap.
// Inserting [a, b, c] into itself at 1 gives [a, a, b, c, b, c]. If EnsureCapacity had to grow the
// array, items no longer equals points and the old array is copied whole.
if (this.items == points)
{
System.Array.Copy(this.items, 0, this.items, index, index);
System.Array.Copy(this.items, index + count, this.items, index * 2, this.size - index);
}
else
{
System.Array.Copy(points, 0, this.items, index, count);
}
this.size += count;
}
public int LastIndexOf(System.Drawing.PointF point)
{
return this.size == 0 ? -1 : this.LastIndexOf(point, this.size - 1);
}
public int LastIndexOf(System.Drawing.PointF point, int index)
{
// Searches backwards from index through index + 1 elements, that is, down to the start of the
// list.
return this.LastIndexOf(point, index, index + 1);
}
public int LastIndexOf(System.Drawing.PointF point, int index, int count)
{
this.CheckIndex(index);
int
tail = this.size - 1 - index;
this.CheckRange(tail, count);
return System.Array.LastIndexOf(this.items, point, index, count);
}
public bool Remove(System.Drawing.PointF point)
{
int
index = this.IndexOf(point);
if (index >= 0)
{
this.RemoveAt(index);
return true;
}

return false;
}
public void RemoveAt(int index)
{
this.CheckIndex(index);
this.size--;
if (index < this.size)
{
System.Array.Copy(this.items, index + 1, this.items, index, this.size - index);
}
// Clears the vacated last slot so stale data does not linger past size.
this.items[this.size] = DefaultItem;
}
public void RemoveRange(int index, int count) {
this.CheckRange(index, count);
if (count == 0) {
return;
}

this.size -= count;
if (index < this.size) {
System.Array.Copy(this.items, index + count, this.items, index, this.size - index);
}

// Zeroes the count slots left behind after the shift.
System.Array.Clear(this.items, this.size, count);
}
public void Reverse()
{
this.Reverse(0, this.size);
}
public void Reverse(int index, int count)
{
this.CheckRange(index, count);
System.Array.Reverse(this.items, index, count);
}
public System.Drawing.PointF[] ToArray()
{
var
result = new System.Drawing.PointF[this.size];
System.Array.Copy(this.items, 0, result, 0, this.size);
return result;
}
public override string ToString()
{
var
builder = new System.Text.StringBuilder();
for (int
i = 0; i < this.size; i++)
{
if (i != 0)
{
builder.Append(' ');
}

builder.Append(this.items[i]);
}

return builder.ToString();
}
public void TrimExcess()
{
// Shrinks only when less than 90% of capacity is used: with capacity 20 the threshold is 18, so a
// size of 17 trims to 17 while a size of 18 keeps all 20.
int
threshold = (int)(this.items.Length * 0.9);
if (this.size < threshold)
{
this.SetCapacity(this.size);
}
}
public int Capacity()
{
return this.items.Length;
}
public void SetCapacity(int capacity)
{
if (capacity == this.items.Length)
{
return;
}
ArgumentGuard.NotNegative(capacity, StringTable.Get(1247080929));
if (capacity < this.size)
{
throw new System.ArgumentOutOfRangeException(StringTable.Get(1247035739), StringTable.Get(1247038641));
}
// A capacity of 0 switches to the shared empty array instead of allocating.
if (capacity > 0)
{
var
newItems = new System.Drawing.PointF[capacity];
if (this.size > 0)
{
System.Array.Copy(this.items, 0, newItems, 0, this.size);
}
this.items = newItems;
}
else
{
this.items = EmptyItems;
}
}
public int Count()
{
return this.size;
}
public System.Drawing.PointF this[int index]
{
get
{
this.CheckIndex(index);
return this.items[index];
}
set
{
this.CheckIndex(index);
this.items[index] = value;
}
}
internal bool ContentEquals(PointFCollection other)
{
if (other == null)
{
return false;
}

if (object.ReferenceEquals(this, other))
{
return true;
}

if (this.Count() != other.Count())
{
return false;
}

for (int
i = 0; i < this.Count(); i++)
{
if (this[i] != other[i])
{
return false;
}
}

return true;
}
public override bool Equals(object obj)
{
if (obj == null)
{
return false;
}

if (object.ReferenceEquals(this, obj))
{
return true;
}

// Only an exact PointFCollection type matches; comparison is by element, in order.
if (obj.GetType() != typeof (PointFCollection))
{
return false;
}

return this.ContentEquals((PointFCollection)obj);
}
public override int GetHashCode()
{
int
hash = 0;
for (int
i = 0; i < this.size; i++)
{
// The hash depends on the current contents, so it changes whenever points are added, removed or
// replaced.
hash = (hash * 397) ^ this.items[i].GetHashCode();
}

return hash;
}
}

/// <summary>
/// Derives key, IV and MAC bytes from the inherited Salt, Password and IterationCount. The steps
/// match the PKCS #12 password-based scheme: a diversifier block, salt and password padded by
/// repetition, a repeated hash, and an add-with-carry update of the input between output blocks.
/// </summary>
internal sealed class Pbkdf2Derivation: BlockCipherBase
{
private readonly ByteWriter3 digest;
private readonly int outputLength;
private readonly int blockLength;
public Pbkdf2Derivation(ByteWriter3 digest)
{
this.digest = digest;
// outputLength is the size of each hash result read back from the digest; blockLength is the unit
// to which the diversifier, salt and password are padded.
outputLength = digest.Offset();
blockLength = digest.Remaining();
}

/// <summary>
/// Treats both spans as big-endian integers and sets target to target + addend + 1, dropping any
/// carry out of the top byte. A target of [00, FF] plus addend [00, 01] gives [01, 01].
/// </summary>
private void AddWithCarry(byte[] target, int offset, byte[] addend)
{
// The extra 1 is added only at the lowest byte; after that, only the carry moves upward.
uint
sum = (uint)addend[addend.Length - 1] + (uint)target[offset + addend.Length - 1] + 1U;
target[offset + addend.Length - 1] = unchecked((byte)sum);
sum >>= 8;
for (int
i = addend.Length - 2; i >= 0; i--)
{
sum += (uint)addend[i] + (uint)target[offset + i];
target[offset + i] = unchecked((byte)sum);
sum >>= 8;
}
}

private byte[] GenerateDerivedKey(byte id, int length)
{
byte[]
result = new byte[length];
GenerateDerivedKey(id, result);
return result;
}

private void GenerateDerivedKey(byte id, byte[] output)
{
// Every byte of the diversifier equals id, which is how the three derivations differ: 1 for keys,
// 2 for IVs and 3 for MAC keys.
var diversifier = new byte[blockLength];
ByteUtil.Fill(diversifier, id);
var
saltBlock = System.Array.Empty<byte>();
if (!ByteUtil.IsNullOrEmpty(Salt))
{
// Rounds the length up to a whole number of blocks and fills it with repeated salt: with
// blockLength 64, an 8-byte salt gives 64 bytes and a 70-byte one gives 128. An empty salt
// contributes nothing.
saltBlock = new byte[blockLength * ((Salt.Length + blockLength - 1) / blockLength)];
FillRepeated(Salt, saltBlock);
}

var
passwordBlock = System.Array.Empty<byte>();
if (!ByteUtil.IsNullOrEmpty(Password))
{
passwordBlock = new byte[blockLength * ((Password.Length + blockLength - 1) / blockLength)];
FillRepeated(Password, passwordBlock);
}

byte[]
input = ByteUtil.Concat(saltBlock, passwordBlock);
byte[]
hash = new byte[outputLength];
byte[]
block = new byte[blockLength];
// blockCount is output.Length divided by outputLength, rounded up: a 32-byte output from a 20-byte
// hash needs 2 blocks.
for (int
blockCount = (((output.Length + outputLength) - 1) / outputLength), blockIndex = 1; blockIndex <= blockCount; blockIndex++)
{
digest.Write(diversifier, 0, diversifier.Length);
digest.Write(input, 0, input.Length);
digest.ReadBlock(hash, 0);
// The first hash has already been taken, so this runs IterationCount - 1 more rounds; an
// IterationCount of 1 runs none.
for (int
iteration = 1; iteration != IterationCount; iteration++)
{
digest.Write(hash, 0, hash.Length);
digest.ReadBlock(hash, 0);
}

// The hash is stretched to one full block and added, plus one, to every block of the input.
// Because the input changes in place, the next output block hashes different data.
FillRepeated(hash, block);
for (int
offset = 0; offset < input.Length; offset += blockLength)
{
this.AddWithCarry(input, offset, block);
}

// The last block copies only what is still needed; in the 32-byte example it copies 12 bytes at
// offset 20.
if (blockIndex == blockCount)
{
System.Array.Copy(hash, 0, output, ((blockIndex - 1) * outputLength), (output.Length - ((blockIndex - 1) * outputLength)));
}
else
{
System.Array.Copy(hash, 0, output, ((blockIndex - 1) * outputLength), hash.Length);
}
}
}
public override ICipherParameters2 GenerateDerivedParameters(string algorithm, int keySize)
{
// Sizes arrive in bits and are turned into bytes, so 256 becomes 32. Each call rebuilds the input
// from Salt and Password, so key and IV are derived independently of each other.
keySize /= 8;
return KeyFactory.CreateKeyParameter(algorithm, this.GenerateDerivedKey((byte)1, keySize), 0, keySize);
}
public override ICipherParameters2 GenerateDerivedParameters(string algorithm, int keySize, int ivSize)
{
keySize /= 8;
ivSize /= 8;
return new AesKey(KeyFactory.CreateKeyParameter(algorithm, this.GenerateDerivedKey((byte)1, keySize), 0, keySize), this.GenerateDerivedKey((byte)2, ivSize), 0, ivSize);
}
public override ICipherParameters2 GenerateDerivedMacParameters(int keySize)
{
keySize /= 8;
// The MAC key uses diversifier 3, so it differs from an encryption key of the same size.
return new KeyMaterial6(this.GenerateDerivedKey((byte)3, keySize), 0, keySize);
}

/// <summary>
/// Tiles source across target, with a partial final copy. A 3-byte source fills 8 bytes with copies
/// at 0 and 3 and then 2 bytes at 6; a source longer than the target contributes only its prefix.
/// </summary>
private static void FillRepeated(byte[] source, byte[] target)
{
int
sourceLength = source.Length;
int
targetLength = target.Length;
int
position = 0;
for (; position < (targetLength - sourceLength); position += sourceLength)
{
System.Array.Copy(source, 0, target, position, sourceLength);
}

// Copies whatever remains after the whole copies: the tail of the last repetition, or the full
// remaining length when the loop never ran.
System.Array.Copy(source, 0, target, position, (targetLength - position));
}
}
