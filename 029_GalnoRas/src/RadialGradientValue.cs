/*
 * Holds a radial gradient's shape flags, position, radius and size, on top of a ValueSequence
 * built from two values. ToString builds a prefix from the ending shape, the extent text and an
 * optional position, joining the non-empty parts with a separator. It then places that prefix,
 * Count and the sequence text into a template. Equality defers to AreEqual.
 */
#nullable disable
using System;

internal sealed partial class RadialGradientValue : ValueSequence, IEquatable<RadialGradientValue>, IDisplayable, IPositionable
{
    private byte shapeFlags;
    private PositionValue position;
    private CssLength2 radius;
    private DimensionPair size;

    private RadialGradientValue(byte shapeFlags, PositionValue position, CssLength2 radius, DimensionPair size, CssValue2 first, CssValue2 second)
        : base(first, second)
    {
        this.shapeFlags = shapeFlags;
        this.position = position;
        this.radius = radius;
        this.size = size;
    }

    public override string ToString()
    {
        string shapeText;
        // Circle and Ellipse each pick a fixed word. Default adds nothing, so the prefix can start
        // with the extent.
        if (GetEndingShape() == EndingShapeType.Circle)
        {
            shapeText = StringTable.Lookup(678481196);
        }
        else if (GetEndingShape() == EndingShapeType.Ellipse)
        {
            shapeText = StringTable.Lookup(678481215);
        }
        else
        {
            shapeText = string.Empty;
        }
        string extentText = GetExtentText();
        string positionText = HasPosition() ? string.Format(StringTable.Lookup(678481161), GetPosition().ToString()) : string.Empty;
        string result = shapeText;
        // The separator goes in only when both sides have text. For example, an empty shape with a
        // non-empty extent gives just the extent, with no leading separator.
        if (result != string.Empty && extentText != string.Empty)
        {
            result = string.Concat(result, StringTable.Lookup(678437205), extentText);
        }
        else
        {
            result += extentText;
        }
        if (result != string.Empty && positionText != string.Empty)
        {
            result = string.Concat(result, StringTable.Lookup(678437205), positionText);
        }
        else
        {
            result += positionText;
        }
        // The trailing piece is appended only when some prefix exists. A gradient with the default
        // shape, no extent text and no position therefore gets an empty prefix.
        if (result != string.Empty)
        {
            result += StringTable.Lookup(678439662);
        }
        return string.Format(StringTable.Lookup(678480554), Count, result, base.ToString());
    }

    public static bool operator ==(RadialGradientValue left, RadialGradientValue right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(RadialGradientValue left, RadialGradientValue right)
    {
        return !AreEqual(left, right);
    }

    public bool Equals(RadialGradientValue other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }

    internal enum EndingShapeType : byte
    {
        Default = 0,
        Circle = 1,
        Ellipse = 2,
    }

    /// <summary>
    /// Four extent kinds with byte codes 0 to 3.
    /// </summary>
    internal enum Extent : byte
    {
        ClosestSide = 0,
        ClosestCorner = 1,
        FarthestSide = 2,
        FarthestCorner = 3,
    }
}
