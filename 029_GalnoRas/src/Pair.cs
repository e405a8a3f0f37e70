/*
 * Immutable pair of two values of one type, with factories that build integer pairs from doubles
 * either by scaling and rounding or by truncation.
 */
using System;
using System.Collections.Generic;

internal struct Pair<T>
{
    #region Fields

    private readonly T first;
    private readonly T second;

    #endregion

    #region Constructors

    public Pair(T first, T second)
    {
        this.first = first;
        this.second = second;
    }

    #endregion

    #region Methods

    public T First()
    {
        return first;
    }

    public T Second()
    {
        return second;
    }

    public bool IsDefault()
    {
        // True only when both parts equal default(T), so Pair<int>(0, 0) gives true and (0, 5)
        // gives false.
        return EqualityComparer<T>.Default.Equals(First(), default(T))
            && EqualityComparer<T>.Default.Equals(Second(), default(T));
    }

    public static Pair<int> FromScaledDoubles(double first, double second)
    {
        // Each part is scaled, then rounded to even on midpoints, so 3.0 gives 3.9999, which
        // rounds to 4.
        return new Pair<int>((int)Math.Round(first * 1.3333), (int)Math.Round(second * 1.3333));
    }

    public static Pair<int> FromDoubles(double first, double second)
    {
        // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        return new Pair<int>((int)first, (int)second);
    }

    public static Pair<int> FromInts(int first, int second)
    {
        return new Pair<int>(first, second);
    }

    #endregion
}
