/*
 * Holds a polygon shape as a fill rule and an ordered list of points, and gives it text output in
 * CSS polygon() form and value equality. Every Equals overload, KeyEquals and both operators go
 * through AreEqual. AreEqual compares the fill rule, the point count and then each point in order.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;

internal sealed class Polygon : IEquatableKey, IEquatableText, IEquatable<IEquatableText>, IEquatable<Polygon>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FillRule fillRule;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PointList<CoordinatePoint> points;

    public Polygon(CoordinatePoint p)
    {
        this.points = new PointList<CoordinatePoint>(p);
    }

    public Polygon(FillRule fillingRule, CoordinatePoint p)
    {
        // Undefined enum values are rejected here and in SetFillRule, so neither of these paths
        // stores an undefined value.
        if (!Enum.IsDefined(typeof(FillRule), fillingRule))
            throw new InvalidEnumArgumentException(nameof(fillingRule), (int)fillingRule, typeof(FillRule));
        this.fillRule = fillingRule;
        this.points = new PointList<CoordinatePoint>(p);
    }

    public FillRule GetFillRule() => this.fillRule;

    public void SetFillRule(FillRule value)
    {
        if (!Enum.IsDefined(typeof(FillRule), value))
            throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(FillRule));
        this.fillRule = value;
    }

    public PointList<CoordinatePoint> GetPoints() => this.points;

    /// <summary>
    /// True only for the default fill rule with exactly one point whose own HashKey is true. For
    /// example, a polygon with two points is never a hash key.
    /// </summary>
    public bool HashKey() => this.fillRule == default(FillRule) && this.points.Count == 1 && this.points.GetFirst().HashKey();

    public override string ToString()
    {
        StringBuilder stringBuilder = StringBuilderPool2.Rent();
        // GetFirst supplies the leading point, so separators go only between points. With points a
        // and b and EvenOdd, the result is polygon(evenodd, a, b); any other fill rule leaves out
        // the prefix.
        stringBuilder.Append(this.points.GetFirst().ToString());
        for (int index = 1; index < this.points.Count; ++index)
        {
            stringBuilder.Append(", ");
            stringBuilder.Append(this.points[index].ToString());
        }
        return string.Format("polygon({0}{1})", this.fillRule == FillRule.EvenOdd ? "evenodd, " : string.Empty, StringBuilderPool2.Return(stringBuilder));
    }

    private static bool AreEqual(Polygon first, Polygon second)
    {
        if (object.ReferenceEquals(first, second))
            return true;
        // The count check comes before the loop, so the indexed reads below stay within both
        // lists.
        if (object.ReferenceEquals(first, null) || object.ReferenceEquals(second, null) || first.fillRule != second.fillRule || first.points.Count != second.points.Count)
            return false;
        for (int index = 0; index < first.points.Count; ++index)
        {
            // Points are compared in order with their != operator, so the same points in a
            // different order are unequal.
            if (first.points[index] != second.points[index])
                return false;
        }
        return true;
    }

    public bool Equals(Polygon other) => Polygon.AreEqual(this, other);

    public bool Equals(IEquatableText other) => Polygon.AreEqual(this, other as Polygon);

    public bool KeyEquals(IEquatableKey other) => Polygon.AreEqual(this, other as Polygon);

    public override bool Equals(object other) => Polygon.AreEqual(this, other as Polygon);

    public static bool operator ==(Polygon first, Polygon second) => Polygon.AreEqual(first, second);

    public static bool operator !=(Polygon first, Polygon second) => !Polygon.AreEqual(first, second);
}
