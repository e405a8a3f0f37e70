/*
 * Holds a CSS ellipse() value made of an optional extent and an optional position.
 * SerializeDefault turns it back into text. Equality is by value: every Equals overload and both
 * operators route through AreEqual. The values stay mutable through the setters, so the hash code
 * changes when they change.
 */
using System;

using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed class EllipseValue : ICssValue2, ICssDataType, IEquatable<ICssDataType>, IEquatable<EllipseValue>
{
    private BorderRadius? _extent;
    private BackgroundPosition? _position;

    private EllipseValue(BorderRadius? extent, BackgroundPosition? position)
    {
        _extent = extent;
        _position = position;
    }

    public BorderRadius? GetExtent()
    {
        return _extent;
    }

    public void SetExtent(BorderRadius? extent)
    {
        _extent = extent;
    }

    public BackgroundPosition? GetPosition()
    {
        return _position;
    }

    /// <summary>
    /// This overload is chosen by its BackgroundPosition argument and sets the position, not the
    /// extent.
    /// </summary>
    public void SetExtent(BackgroundPosition? position)
    {
        _position = position;
    }

    /// <summary>
    /// Empty only when neither extent nor position is present.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            if (_extent.HasValue)
            {
                return false;
            }

            return !_position.HasValue;
        }
    }

    /// <summary>
    /// Produces "ellipse(E)" with just an extent, "ellipse(E at P)" with both, "ellipse( at P)"
    /// with just a position, and "ellipse()" with neither.
    /// </summary>
    public string SerializeDefault()
    {
        string extentText = _extent.HasValue
            ? _extent.Value.SerializeDefault()
            : string.Empty;

        string positionText = _position.HasValue
            ? string.Format(" at {0}", _position.Value.SerializeDefault())
            : string.Empty;

        return string.Format("ellipse({0}{1})", extentText, positionText);
    }

    private static bool AreEqual(EllipseValue first, EllipseValue second)
    {
        // The object casts use reference comparison and avoid recursing into the overloaded
        // operator; this also makes two nulls equal.
        if ((object)first == (object)second)
        {
            return true;
        }

        if ((object)first == null || (object)second == null)
        {
            return false;
        }

        // Lifted nullable comparison: a field matches when it is absent on both sides or present
        // and equal on both.
        return first._extent == second._extent && first._position == second._position;
    }

    public bool Equals(EllipseValue other)
    {
        return AreEqual(this, other);
    }

    public bool Equals(ICssDataType other)
    {
        return AreEqual(this, other as EllipseValue);
    }

    public bool IsEqualTo(ICssValue2 other)
    {
        return AreEqual(this, other as EllipseValue);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as EllipseValue);
    }

    public override int GetHashCode()
    {
        // An absent Nullable hashes to 0, so unset fields add nothing.
        return (_extent.GetHashCode() * 397) ^ _position.GetHashCode();
    }

    public static bool operator ==(EllipseValue first, EllipseValue second)
    {
        return AreEqual(first, second);
    }

    public static bool operator !=(EllipseValue first, EllipseValue second)
    {
        return !AreEqual(first, second);
    }

    public static EllipseValue Create(BorderRadius? extent, BackgroundPosition? position)
    {
        return new EllipseValue(extent, position);
    }
}
