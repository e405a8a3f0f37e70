/*
 * Captures a cell's border settings as one comparable value: a CompositeKey for each outer side,
 * inner vertical and horizontal keys, one diagonal key, and flags for which diagonals are present.
 * Instances come only from the static factories, because the constructor and every setter are
 * private and only the factories call the setters. FromBorders reads a BorderCollection,
 * FromStroke applies one stroke to all four sides, and Empty is the shared all-empty value. Equals
 * and GetHashCode cover every field, so two sets built from equal borders match and can serve as
 * dictionary keys.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class BorderSet
{
    private BorderSet() { }
    /// <summary>
    /// Built once by CreateEmpty, and FromStroke returns this same instance for an invisible
    /// stroke, so callers may receive a shared object.
    /// </summary>
    internal static readonly BorderSet Empty = CreateEmpty();
    internal static BorderSet FromBorders(BorderCollection border)
    {
        BorderSet result = new BorderSet();
        result.SetLeft(CompositeKey.From(border.Left));
        result.SetRight(CompositeKey.From(border.Right));
        result.SetTop(CompositeKey.From(border.Top));
        result.SetBottom(CompositeKey.From(border.Bottom));
        // Inner and diagonal borders are read only when IsDefined reports them; otherwise
        // GetBorder yields CompositeKey.Empty. The four outer sides are always converted.
        result.SetVertical(GetBorder(border, BorderType.Vertical));
        result.SetHorizontal(GetBorder(border, BorderType.Horizontal));
        CompositeKey diagonalDown = GetBorder(border, BorderType.DiagonalDown);
        // A diagonal counts as present when its key's value, cast to uint, is nonzero.
        result.SetHasDiagonalDown((uint)diagonalDown.GetValue() != 0U);
        CompositeKey diagonalUp = GetBorder(border, BorderType.DiagonalUp);
        result.SetHasDiagonalUp((uint)diagonalUp.GetValue() != 0U);
        // Only one diagonal key is stored. When both diagonals are present the down key is kept,
        // and HasDiagonalUp still records the up one.
        result.SetDiagonal(result.HasDiagonalDown() ? diagonalDown : diagonalUp);
        result.SetIsSet(true);
        return result;
    }
    internal static BorderSet FromStroke(Stroke stroke)
    {
        if (!stroke.Visible) return Empty;
        BorderSet result = new BorderSet();
        // One key built from the stroke is shared by all four sides. Inner and diagonal keys stay
        // empty, and both diagonal flags keep their default of false.
        result.SetLeft(CompositeKey.From(stroke));
        result.SetRight(result.Left());
        result.SetTop(result.Left());
        result.SetBottom(result.Left());
        result.SetHorizontal(CompositeKey.Empty);
        result.SetVertical(CompositeKey.Empty);
        result.SetDiagonal(CompositeKey.Empty);
        result.SetIsSet(true);
        return result;
    }
    static CompositeKey GetBorder(BorderCollection border, BorderType type) => border.IsDefined(type) ? CompositeKey.From(border[type]) : CompositeKey.Empty;
    /// <summary>
    /// Requires an exact type match. Keys are compared through object.Equals, so two null keys
    /// count as equal.
    /// </summary>
    public override bool Equals(object obj) => obj switch
    {
        null => false,
        _ when (object)this == obj => true,
        _ when obj.GetType() != typeof(BorderSet) => false,
        _ when (BorderSet)obj is var other => object.Equals(other.Left(), Left()) && object.Equals(other.Right(), Right()) && object.Equals(other.Top(), Top()) && object.Equals(other.Bottom(), Bottom()) && object.Equals(other.Diagonal(), Diagonal()) && object.Equals(other.Vertical(), Vertical()) && object.Equals(other.Horizontal(), Horizontal()) && other.HasDiagonalUp() == HasDiagonalUp() && other.HasDiagonalDown() == HasDiagonalDown() && other.IsSet() == IsSet()
    };
    /// <summary>
    /// Each field is folded in by multiplying by 397 and then XOR-ing. A null key contributes 0,
    /// which matches Equals treating two nulls as equal.
    /// </summary>
    public override int GetHashCode() => (((((((((Left() != null ? Left().GetHashCode() : 0) * 397 ^ (Right() != null ? Right().GetHashCode() : 0)) * 397 ^ (Top() != null ? Top().GetHashCode() : 0)) * 397 ^ (Bottom() != null ? Bottom().GetHashCode() : 0)) * 397 ^ (Diagonal() != null ? Diagonal().GetHashCode() : 0)) * 397 ^ (Vertical() != null ? Vertical().GetHashCode() : 0)) * 397 ^ (Horizontal() != null ? Horizontal().GetHashCode() : 0)) * 397 ^ HasDiagonalUp().GetHashCode()) * 397 ^ HasDiagonalDown().GetHashCode()) * 397 ^ IsSet().GetHashCode();
    static BorderSet CreateEmpty()
    {
        BorderSet result = new BorderSet();
        result.SetLeft(CompositeKey.Empty);
        result.SetRight(CompositeKey.Empty);
        result.SetTop(CompositeKey.Empty);
        result.SetBottom(CompositeKey.Empty);
        result.SetHorizontal(CompositeKey.Empty);
        result.SetVertical(CompositeKey.Empty);
        result.SetDiagonal(CompositeKey.Empty);
        result.SetHasDiagonalDown(false);
        result.SetHasDiagonalUp(false);
        // Empty also reports IsSet true, like every factory result, so IsSet alone does not tell
        // Empty apart.
        result.SetIsSet(true);
        return result;
    }
    CompositeKey left;
    internal CompositeKey Left() { return left; }
    private void SetLeft(CompositeKey value) { left = value; }
    CompositeKey right;
    internal CompositeKey Right() { return right; }
    private void SetRight(CompositeKey value) { right = value; }
    CompositeKey top;
    internal CompositeKey Top() { return top; }
    private void SetTop(CompositeKey value) { top = value; }
    CompositeKey bottom;
    internal CompositeKey Bottom() { return bottom; }
    private void SetBottom(CompositeKey value) { bottom = value; }
    CompositeKey diagonal;
    internal CompositeKey Diagonal() { return diagonal; }
    private void SetDiagonal(CompositeKey value) { diagonal = value; }
    CompositeKey vertical;
    internal CompositeKey Vertical() { return vertical; }
    private void SetVertical(CompositeKey value) { vertical = value; }
    CompositeKey horizontal;
    internal CompositeKey Horizontal() { return horizontal; }
    private void SetHorizontal(CompositeKey value) { horizontal = value; }

    bool hasDiagonalUp;
    internal bool HasDiagonalUp() { return hasDiagonalUp; }
    private void SetHasDiagonalUp(bool value) => hasDiagonalUp = value;
    bool hasDiagonalDown;
    internal bool HasDiagonalDown() { return hasDiagonalDown; }
    private void SetHasDiagonalDown(bool value) => hasDiagonalDown = value;
    bool isSet;
    internal bool IsSet() { return isSet; }
    private void SetIsSet(bool value) => isSet = value;
}
