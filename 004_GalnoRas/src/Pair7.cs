using System;

/// <summary>
/// Represents a pair of values
/// </summary>
internal struct Pair7<T>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T _first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T _second;

    public Pair7(T value1, T value2)
    {
        this._first = value1;
        this._second = value2;
    }

    public T First()
    {
        return this._first;
    }

    public T Second()
    {
        return this._second;
    }

    public bool IsDefault()
    {
        // True only when both values equal default(T). A single default value is not enough.
        if (object.Equals(this.First(), default(T)))
            return object.Equals(this.Second(), default(T));

        return false;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pair7{T}"/> container from
    /// a size in points. 
    /// </summary>
    /// <param name="widthPt">Width in points</param>
    /// <param name="heightPt">Height in points</param>
    /// <returns>Size in pixels</returns>
    public static Pair7<int> FromPointsToPixels(double widthPt, double heightPt)
    {
        // 1.3333 approximates 96 / 72 pixels per point, so 72 pt gives 95.9976, which rounds to
        // 96. Math.Round sends exact .5 ties to the even integer.
        return new Pair7<int>((int)Math.Round(widthPt * 1.3333), (int)Math.Round(heightPt * 1.3333));
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pair7{T}"/> container from
    /// double values, truncated to integers.
    /// </summary>
    /// <param name="width">Width</param>
    /// <param name="height">Height</param>
    /// <returns>Size in pixels</returns>
    public static Pair7<int> FromDoubles(double width, double height)
    {
        // The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
        return new Pair7<int>((int)width, (int)height);
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Pair7{T}"/> container from
    /// integer values.
    /// </summary>
    /// <param name="width">Width</param>
    /// <param name="height">Height</param>
    /// <returns>Size in pixels</returns>
    public static Pair7<int> FromInts(int width, int height)
    {
        return new Pair7<int>(width, height);
    }
}
