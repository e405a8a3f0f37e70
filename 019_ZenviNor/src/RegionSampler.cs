/*
 * Stores indices that select one face and a set of segments in a DrawingModel2, plus a sign kind,
 * optional factor and optional region. GetFace and GetSegments turn those indices into the model's
 * objects. GetVector evaluates the face and flips the result for the negative kind. EstimateArea
 * numerically integrates the face's surface area over the region, or over the face's own bounds
 * when no region is given.
 */
using System;
using System.Collections.Generic;

internal sealed class RegionSampler
{
    private readonly int startIndex;
    private readonly int faceIndex;
    private readonly int segmentIndex;
    private readonly int[] segmentIndices;
    private readonly GroupKind2 kind;
    private readonly double? factor;
    private readonly BoundingBox4? region;

    internal RegionSampler(
        int startIndex,
        int faceIndex,
        int segmentIndex,
        int[] segmentIndices,
        GroupKind2 kind = GroupKind2.Positive,
        double? factor = null,
        BoundingBox4? region = null)
    {
        this.startIndex = startIndex;
        this.faceIndex = faceIndex;
        this.segmentIndex = segmentIndex;
        // A null list becomes empty, so GetSegments then yields only the primary segment.
        this.segmentIndices = segmentIndices ?? new int[0];
        this.kind = kind;
        this.factor = factor;
        this.region = region;
    }

    internal int GetStartIndex() => startIndex;

    internal int GetFaceIndex() => faceIndex;

    internal int GetSegmentIndex() => segmentIndex;

    internal int[] GetSegmentIndices() => segmentIndices;

    internal GroupKind2 GetKind() => kind;

    internal double? GetFactor() => factor;

    internal BoundingBox4? GetRegion() => region;

    internal SizedBase GetFace(DrawingModel2 model)
    {
        // The index is not range-checked here; a bad index fails in the model's face indexer.
        return model.GetFaces()[GetFaceIndex()];
    }

    /// <summary>
    /// Computes the face vector at a point, reversed for the negative kind.
    /// </summary>
    internal Vector3D2 GetVector(double x, double y, DrawingModel2 model)
    {
        Vector3D2 vector = GetFace(model).CreateVector(x, y);
        // Positive (the constructor default) returns the vector unchanged.
        if (GetKind() == GroupKind2.Negative)
        {
            vector *= -1d;
        }
        return vector;
    }

    /// <summary>
    /// Gets the segments to be processed, each paired with its kind.
    /// </summary>
    internal IEnumerable<ValuePair7<IndexedPath>> GetSegments(DrawingModel2 model)
    {
        // The primary segment first
        yield return new ValuePair7<IndexedPath>(model.GetSegments()[GetSegmentIndex()], GroupKind2.Positive);

        // Then the remaining segments
        foreach (int index in GetSegmentIndices())
        {
            // Extra segments are always tagged Negative and the primary always Positive, whatever
            // this sampler's own kind is.
            yield return new ValuePair7<IndexedPath>(model.GetSegments()[index], GroupKind2.Negative);
        }
    }

    /// <summary>
    /// Integrates the cross product of the face's partial derivatives over a sampling grid.
    /// </summary>
    internal double EstimateArea(DrawingModel2 model, int columns, int rows)
    {
        var shape = GetFace(model);
        BoundingBox4? optionalRegion = GetRegion();
        // An explicit region takes precedence over the face's computed bounds.
        BoundingBox4 bounds = optionalRegion.HasValue ? optionalRegion.GetValueOrDefault() : shape.CreateBounds();

        double left = bounds.GetMinimum().GetStart();
        double right = bounds.GetMinimum().GetEnd();
        double top = bounds.GetMaximum().GetStart();
        double bottom = bounds.GetMaximum().GetEnd();

        // If either end of an axis is infinite, both ends are replaced with -100 and 100, even
        // when the other end was finite.
        if (double.IsNegativeInfinity(left) ||
            double.IsPositiveInfinity(right))
        {
            left = -100;
            right = 100;
        }

        if (double.IsNegativeInfinity(top) ||
            double.IsPositiveInfinity(bottom))
        {
            top = -100;
            bottom = 100;
        }

        var area = 0.0;
        // Midpoint rule: left 0, right 2, columns 4 gives dx 0.5 and sample centers 0.25, 0.75,
        // 1.25, 1.75. Zero or negative columns or rows skip the loops and return 0.
        var dx = (right - left) / (double)columns;
        var dy = (bottom - top) / (double)rows;

        // Iterate over a small grid to approximate the shape
        for (var i = 0; i < columns; i++)
        {
            for (var j = 0; j < rows; j++)
            {
                // Go to the center of the small area
                double x = left + (i + 0.5) * dx;
                double y = top + (j + 0.5) * dy;

                // Calculate the gradient using a small displacement
                var h = 0.000001;
                Vector3D2 dx0 = shape.CreatePoint(x - h, y);
                // Central difference (P(x+h) - P(x-h)) / 2h approximates the partial derivative in
                // x; x1 does the same in y.
                Vector3D2 x0 = (shape.CreatePoint(x + h, y) - dx0) / (2.0 * h);

                Vector3D2 dy0 = shape.CreatePoint(x, y - h);
                Vector3D2 x1 = (shape.CreatePoint(x, y + h) - dy0) / (2.0 * h);

                // The cross-product length is the local area scale. For a flat face P(x,y) =
                // (x,y,0) it is 1, so the result equals the region's width times height.
                var lb = Math.Sqrt(Vector3D2.CrossProduct(x0, x1).MagnitudeSquared());
                area += lb * dx * dy;
            }
        }

        return area;
    }
}
