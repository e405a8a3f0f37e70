/*
 * An immutable value holding two items of one type and a float weight, all set only in the
 * constructor. default(ScaledPair<T0>) gives default items and a weight of 0.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct ScaledPair<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 second;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float weight;

    public ScaledPair(
      T0 first,
      T0 second,
      float weight)
    {
        this.first = first;
        this.second = second;
        this.weight = weight;
    }

    public T0 First() => this.first;

    public T0 Second() => this.second;

    public float Weight() => this.weight;
}
