/// <summary>
/// Holds several small rendering types. BoundsRenderer accepts only MetadataRecord5 elements and,
/// when applying, sets the state's clip bounds from the record. ViewState3 and ReferencePoint hold
/// view flags, depth, bounds and an origin. RasterizationSettings pairs a scale with a quality but
/// compares only by scale. PixelPoint is a mutable integer point with arithmetic, rounding
/// conversions from FloatPoint and value equality.
/// </summary>
internal sealed class BoundsRenderer : ProcessorBase2
{
public override void Process(Element5 element, bool apply, IRenderState state)
{
// The type check runs even when apply is false, so a wrong element type throws without changing
// any state.
MetadataRecord5 record = element as MetadataRecord5;
if (record == null)
{
throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
}
if (apply)
{
// Position comes from fgdm(), and the last two arguments are Index() and Kind() truncated to int,
// so a value of 3.9 becomes 3.
state.SetClipBounds(new ZenviNor.Rectangle(record.fgdm().X, record.fgdm().Y, (int)record.Index(), (int)record.Kind()));
}
}
}
internal sealed class ViewState3 : ShapeBase3
{
private int depth;
private ZenviNor.RectangleF bounds;
public bool GetVisible()
{
// The visible flag lives in base-class storage at index 15 rather than in a field here, so it
// shares that storage with the enabled flag at index 14.
return ayyn(15);
}
public void SetVisible(bool value)
{
ayyp(15, value);
}
public bool GetEnabled()
{
return ayyn(14);
}
public void SetEnabled(bool value)
{
ayyp(14, value);
}
public int GetDepth()
{
return depth;
}
public void SetDepth(int value)
{
depth = value;
}
public ZenviNor.RectangleF GetBounds()
{
return bounds;
}
public void SetBounds(ZenviNor.RectangleF value)
{
bounds = value;
}
}
internal sealed class ReferencePoint : CounterBase
{
private ZenviNor.Point origin;
public ZenviNor.Point GetOrigin()
{
return origin;
}
public void SetOrigin(ZenviNor.Point value)
{
origin = value;
}
}
internal sealed class RasterizationSettings : EqualityHelper
{
private readonly double scale;
private readonly ZenviNor.ImageOptions.RasterizationQualityValue quality;
public RasterizationSettings(double scale, ZenviNor.ImageOptions.RasterizationQualityValue quality)
: base(-1, -1)
{
this.scale = scale;
this.quality = quality;
}
/// <summary>
/// Quality is not copied from source and keeps its default, unlike the other constructor.
/// </summary>
public RasterizationSettings(RasterizationQuality source)
: base(source.GetStart(), source.GetEnd())
{
scale = source.Scale();
}
[System.Runtime.CompilerServices.SpecialName]
public override ItemKind4 Kind()
{
return ItemKind4.Rasterization;
}
public double GetScale()
{
return scale;
}
public ZenviNor.ImageOptions.RasterizationQualityValue GetQuality()
{
return quality;
}
public override System.Collections.Generic.IEnumerable<IndexRange2> __n57decdeb53b2ad117126ad6c()
{
// Yields exactly one range, which carries the scale with -1 bounds regardless of the start and end
// given to the base.
yield return new RasterizationQuality(GetScale(), -1, -1);
}
public override bool Equals(EqualityHelper other)
{
if ((object)this == other)
{
return true;
}
RasterizationSettings settings = other as RasterizationSettings;
if (settings == null)
{
return false;
}
// Only scale is compared, so two settings with equal scale and different quality are equal.
return GetScale().Equals(settings.GetScale());
}
}
public struct PixelPoint : System.IEquatable<PixelPoint>
{
/// <summary>
/// Default value, which is the point (0, 0).
/// </summary>
public static readonly PixelPoint Empty;
private int x;
private int y;
public PixelPoint(IntPoint point)
{
x = point.GetX();
y = point.GetY();
}
public PixelPoint(int x, int y)
{
this.x = x;
this.y = y;
}
public bool IsZero()
{
if (x != 0)
{
return false;
}
return y == 0;
}
public int GetX()
{
return x;
}
public void SetX(int value)
{
x = value;
}
public int GetY()
{
return y;
}
public void SetY(int value)
{
y = value;
}
public static implicit operator FloatPoint(PixelPoint point)
{
return new FloatPoint(point.GetX(), point.GetY());
}
public static PixelPoint operator +(PixelPoint left, PixelPoint right)
{
return Add(left, right);
}
public static PixelPoint operator -(PixelPoint left, PixelPoint right)
{
return Subtract(left, right);
}
public static PixelPoint operator *(int factor, PixelPoint point)
{
return Multiply(point, factor);
}
public static PixelPoint operator *(PixelPoint point, int factor)
{
return Multiply(point, factor);
}
public static PixelPoint operator /(PixelPoint point, int divisor)
{
// Integer division truncates toward zero: (7, -7) / 2 gives (3, -3). A divisor of 0 throws
// DivideByZeroException.
return new PixelPoint(point.x / divisor, point.y / divisor);
}
public static FloatPoint operator *(float factor, PixelPoint point)
{
return Multiply(point, factor);
}
public static FloatPoint operator *(PixelPoint point, float factor)
{
return Multiply(point, factor);
}
/// <summary>
/// Float division keeps fractions: (7, -7) / 2f gives (3.5, -3.5). A divisor of 0 yields infinities
/// rather than throwing.
/// </summary>
public static FloatPoint operator /(PixelPoint point, float divisor)
{
float dividedX = point.x / divisor;
return new FloatPoint(dividedX, point.y / divisor);
}
public static bool operator ==(PixelPoint left, PixelPoint right)
{
return left.GetX() == right.GetX() && left.GetY() == right.GetY();
}
public static bool operator !=(PixelPoint left, PixelPoint right)
{
return !(left == right);
}
public static explicit operator IntPoint(PixelPoint point)
{
return new IntPoint(point.GetX(), point.GetY());
}
public static PixelPoint Add(PixelPoint left, PixelPoint right)
{
return new PixelPoint(left.GetX() + right.GetX(), left.GetY() + right.GetY());
}
public static PixelPoint FromFloatPointCeiling(FloatPoint point)
{
// Rounds each coordinate up: (1.2, -1.8) becomes (2, -1).
return new PixelPoint((int)System.Math.Ceiling(point.GetX()), (int)System.Math.Ceiling(point.GetY()));
}
public static PixelPoint Subtract(PixelPoint left, PixelPoint right)
{
return new PixelPoint(left.GetX() - right.GetX(), left.GetY() - right.GetY());
}
public static PixelPoint FromFloatPointTruncate(FloatPoint point)
{
// The cast truncates toward zero: (1.8, -1.8) becomes (1, -1).
return new PixelPoint((int)point.GetX(), (int)point.GetY());
}
public static PixelPoint FromFloatPointRound(FloatPoint point)
{
// Math.Round defaults to round-half-to-even, so 2.5 becomes 2 and 3.5 becomes 4.
return new PixelPoint((int)System.Math.Round(point.GetX()), (int)System.Math.Round(point.GetY()));
}
public override bool Equals(object obj)
{
if (!(obj is PixelPoint))
{
return false;
}
PixelPoint other = (PixelPoint)obj;
return other.x == x && other.y == y;
}
public override int GetHashCode()
{
// Equal points always hash alike, but swapped coordinates collide: (1, 2) and (2, 1) both give 3.
return x ^ y;
}
public override string ToString()
{
// The X and Y values are interleaved with three resource strings and joined in order.
string[] parts = new string[5];
parts[0] = ResourceStrings2.GetString(-923411087);
parts[1] = GetX().ToString();
parts[2] = ResourceStrings2.GetString(-923411133);
parts[3] = GetY().ToString();
parts[4] = ResourceStrings2.GetString(-923316977);
return string.Concat(parts);
}
public bool Equals(PixelPoint other)
{
return this == other;
}
private static PixelPoint Multiply(PixelPoint point, int factor)
{
int scaledX = point.x * factor;
return new PixelPoint(scaledX, point.y * factor);
}
private static FloatPoint Multiply(PixelPoint point, float factor)
{
float scaledX = point.x * factor;
return new FloatPoint(scaledX, point.y * factor);
}
}
