/*
 * Describes a path as a start index plus parallel arrays of loop indices and orientation flags,
 * together with a closed flag and an optional limit. CreateEntries turns the path into
 * loop/direction pairs taken from a model, and ComputeWeight sums the curve lengths of those
 * loops.
 */
using System.Collections.Generic;

internal sealed class IndexedPath
{
    private readonly int startIndex;
    /// <summary>
    /// Stored by reference without copying, and GetIndices hands out that same array, so changes
    /// made by callers are visible here.
    /// </summary>
    private readonly int[] indices;
    private readonly bool[] orientations;
    private bool isClosed;
    private readonly int? limit;

    internal IndexedPath(int startIndex, int[] indices, bool[] normalOrientation, bool isExterior, int? index = null)
    {
        this.startIndex = startIndex;
        this.indices = indices;
        this.orientations = normalOrientation;
        this.SetClosed(isExterior);
        this.limit = index;
    }

    internal int GetFirstIndex()
    {
        return this.startIndex;
    }

    internal int[] GetIndices()
    {
        return this.indices;
    }

    internal bool[] GetFlags()
    {
        return this.orientations;
    }

    internal bool IsClosed()
    {
        return this.isClosed;
    }

    internal void SetClosed(bool value)
    {
        this.isClosed = value;
    }

    internal int? GetLimit()
    {
        return this.limit;
    }

    internal IEnumerable<ValuePair7<AxisRangeOptions>> CreateEntries(DrawingModel2 instance)
    {
        var points = new List<ValuePair7<AxisRangeOptions>>();
        for (var j = 0; j < this.GetIndices().Length; j++)
        {
            var p = instance.GetLoops()[this.GetIndices()[j]];
            // The flag is read at the same position as the index, so the flags array must be at
            // least as long as the indices.
            var o = this.GetFlags()[j] ? GroupKind2.Forward : GroupKind2.Reverse;
            points.Add(new ValuePair7<AxisRangeOptions>(p, o));
        }

        return points;
    }

    internal double ComputeWeight(DrawingModel2 instance)
    {
        var result = 0.0;
        for (var i = 0; i < this.GetIndices().Length; i++)
        {
            var p = instance.GetLoops()[this.GetIndices()[i]];
            // Each loop's length is measured with the argument 100; the result is the sum of these
            // lengths, and 0 for an empty index array.
            result += p.MeasureCurveLength(instance, 100);
        }

        return result;
    }
}
