/// <summary>
/// Holds a CloneableCollection and changes the coordinates of its entries in place. MoveTo shifts
/// them by an offset, and Append multiplies them by the linear part of an AffineTransform. Both
/// methods walk GetEntries and pick a branch by runtime type for PointD2, BarElement,
/// CoordinatePair and Point2D2; entries of any other type are left as they are. GetTransform
/// returns the collection given to the constructor, so its holders see these edits.
/// </summary>
internal sealed class GroupTransformer : IPathBuilder
{
    private CloneableCollection items;

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupTransformer"/> class.
    /// </summary>
    public GroupTransformer(CloneableCollection items)
    {
        this.items = items;
    }

    public CloneableCollection GetTransform()
    {
        return items;
    }

    /// <summary>
    /// Применяет преобразование к объекту.
    /// </summary>
    /// <param name="x">Смещение по горизонтали.</param>
    /// <param name="y">Смещение по вертикали.</param>
    public void MoveTo(double x, double y)
    {
        foreach (ICloneablePath shape in items.GetEntries())
        {
            if (shape is PointD2 point)
            {
                point.SetX(point.GetX() + x);
                point.SetY(point.GetY() + y);
            }
            else if (shape is BarElement bar)
            {
                // The value read by bpdi is shifted by x and written back through bpdj; likewise
                // bpdk and bpdl with y. Append uses the same pairing.
                bar.bpdj(bar.bpdi() + x);
                bar.bpdl(bar.bpdk() + y);
            }
            else if (shape is CoordinatePair solid)
            {
                // All three vertices get the same offset, so the figure's shape and size are kept.
                solid.SetX1(solid.GetX1() + x);
                solid.SetY1(solid.GetY1() + y);
                solid.SetX2(solid.GetX2() + x);
                solid.SetY2(solid.GetY2() + y);
                solid.SetX3(solid.GetX3() + x);
                solid.SetY3(solid.GetY3() + y);
            }
            else if (shape is Point2D2 location)
            {
                location.SetX(location.GetX() + x);
                location.SetY(location.GetY() + y);
            }
        }
    }

    /// <summary>
    /// Применяет преобразование к объекту.
    /// </summary>
    /// <param name="matrix">Структура данных.</param>
    public void Append(AffineTransform matrix)
    {
        foreach (ICloneablePath shape in items.GetEntries())
        {
            if (shape is PointD2 point)
            {
                // Each point is transformed from its current coordinates, so calling Append twice
                // applies both matrices in turn.
                var moved = GetPointAfterMatrixApply(point.GetX(), point.GetY(), matrix);
                point.SetX(moved.Item1);
                point.SetY(moved.Item2);
            }
            else if (shape is BarElement bar)
            {
                var moved = GetPointAfterMatrixApply(bar.bpdi(), bar.bpdk(), matrix);
                bar.bpdj(moved.Item1);
                bar.bpdl(moved.Item2);
            }
            else if (shape is CoordinatePair solid)
            {
                var first = GetPointAfterMatrixApply(solid.GetX1(), solid.GetY1(), matrix);
                solid.SetX1(first.Item1);
                solid.SetY1(first.Item2);
                var second = GetPointAfterMatrixApply(solid.GetX2(), solid.GetY2(), matrix);
                solid.SetX2(second.Item1);
                solid.SetY2(second.Item2);
                var third = GetPointAfterMatrixApply(solid.GetX3(), solid.GetY3(), matrix);
                solid.SetX3(third.Item1);
                solid.SetY3(third.Item2);
            }
            else if (shape is Point2D2 location)
            {
                var moved = GetPointAfterMatrixApply(location.GetX(), location.GetY(), matrix);
                location.SetX(moved.Item1);
                location.SetY(moved.Item2);
            }
        }
    }

    private static (double, double) GetPointAfterMatrixApply(double x, double y, AffineTransform matrix)
    {
        // Only the 2×2 part is read, with no translation term, so points turn, scale or shear
        // about the origin. Example: M11=0, M12=-1, M21=1, M22=0 sends (2,3) to (0·2 + -1·3, 1·2 +
        // 0·3) = (-3,2).
        var pointX = x * matrix.GetM11() + y * matrix.GetM12();
        var pointY = x * matrix.GetM21() + y * matrix.GetM22();

        return (pointX, pointY);
    }
}
