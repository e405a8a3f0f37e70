using System.Collections.Generic;

/// <summary>
/// Represents a model item made of a single contour
/// </summary>
internal sealed class PathPrimitiveSource : ModelItem
{
    private ContourPart _contour;

    /// <summary>
    /// Width and height are taken from the contour, so the contour must not be null.
    /// </summary>
    public PathPrimitiveSource(ContourPart contour) : base(contour.GetWidth(), contour.GetHeight())
    {
        SetContour(contour);
    }

    public override PartKind GetKind()
    {
        return PartKind.Path;
    }

    public ContourPart GetContour()
    {
        return _contour;
    }

    private void SetContour(ContourPart contour)
    {
        _contour = contour;
    }

    #region Public Methods

    /// <summary>
    /// Enumerates the contour of this item.
    /// </summary>
    /// <returns>The contour</returns>
    public override IEnumerable<Part> EnumeratePrimitives()
    {
        yield return GetContour();
    }

    #endregion Public Methods
}
