using System;

/// <summary>
/// A snapshot holding a depth and its segments.
/// </summary>
internal sealed class Snapshot2 : ThrowingCounter
{
    /// <summary>
    /// The depth.
    /// </summary>
    private int depth;

    /// <summary>
    /// The segments.
    /// </summary>
    private FloatPair[] segments;

    /// <summary>
    /// Gets the depth.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int GetDepth() => depth;

    /// <summary>
    /// Sets the depth.
    /// </summary>
    /// <param name="v">The v<see cref="int"/>.</param>
    public void SetDepth(int v) => depth = v;

    /// <summary>
    /// Gets the segments.
    /// </summary>
    /// <returns>The segments.</returns>
    public FloatPair[] GetSegments() => segments;

    /// <summary>
    /// Sets the segments.
    /// </summary>
    /// <param name="v">The segments.</param>
    public void SetSegments(FloatPair[] v) => segments = v;

    #region Equal & HashCode members

    /// <summary>
    /// Compares the values of two snapshots.
    /// </summary>
    /// <param name="a">The a<see cref="Snapshot2"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    private bool EqualsCore(Snapshot2 a)
    {
        // Two snapshots match only when both the depth and every segment pair match; the segment
        // arrays are compared by content, not by reference.
        return this.depth == a.depth && TextLayout2.ArraysEqual(this.segments, a.segments);
    }

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="obj">The obj<see cref="object"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        // A reference match short-circuits the content comparison.
        if (this == obj)
        {
            return true;
        }

        // Any object that is not a Snapshot2 is unequal, even when its kind would be the same.
        return obj is Snapshot2 && this.EqualsCore((Snapshot2)obj);
    }

    /// <summary>
    /// The GetHashCode.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public override int GetHashCode() => this.depth * 397 ^ ArrayHelper.GetArrayHashCode(this.segments);

    #endregion

    /// <summary>
    /// Gets the kind value.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    internal override int GetKind() => 4 + (this.depth * 8);
}
