/*
 * Pairs a stage source with a minimum and maximum count. The constructor rejects a null source or
 * a bound of zero or less with an ArgumentException, appending the rejected value to the message.
 */
using System;

internal sealed class BoundedSource<T> where T : class
{
    private readonly IStage<T> _Source;
    /// <summary>
    /// These initial values of 1 and int.MaxValue are always replaced by the constructor arguments.
    /// </summary>
    private int _Minimum = 1;
    private int _Maximum = int.MaxValue;

    internal BoundedSource(IStage<T> source, int minimum, int maximum)
    {
        if (source == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922790886));
        }

        if (minimum <= 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922790463) + minimum.ToString());
        }

        if (maximum <= 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922790474) + maximum.ToString());
        }

        _Source = source;
        _Minimum = minimum;
        _Maximum = maximum;
    }

    internal IStage<T> GetSource()
    {
        return _Source;
    }

    internal int GetMinimum()
    {
        return _Minimum;
    }

    internal int GetMaximum()
    {
        return _Maximum;
    }
}
