/*
 * Keeps a one-to-one mapping between T0 and T1 values in two dictionaries, one for each lookup
 * direction, so either side can be found from the other. Add keeps the two dictionaries in step
 * and rejects a pair that would give either value a second partner.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 和T1之间进行1&gt;1对应
/// </summary>
internal sealed class BiDictionary<
    T0,
    T1>
{
    /// <summary>
    /// Maps each T0 to its T1; backward holds the exact inverse of this map.
    /// </summary>
    private readonly IDictionary<T0, T1> forward;

    private readonly IDictionary<T1, T0> backward;

    private readonly string firstMessage;

    private readonly string secondMessage;

    public BiDictionary()
        : this(EqualityComparer<T0>.Default, EqualityComparer<T1>.Default)
    {
    }

    public BiDictionary(
        IEqualityComparer<T0> comparer0,
        IEqualityComparer<T1> comparer1)
        : this(comparer0, comparer1, StringTable.GetString(1523574316), StringTable.GetString(1523574316))
    {
    }

    public BiDictionary(
        IEqualityComparer<T0> comparer0,
        IEqualityComparer<T1> comparer1,
        string message0,
        string message1)
    {
        this.forward = new Dictionary<T0, T1>(comparer0);
        this.backward = new Dictionary<T1, T0>(comparer1);
        this.firstMessage = message0;
        this.secondMessage = message1;
    }

    public void Add(T0 t0, T1 t1)
    {
        // Adding an identical pair again passes both checks and rewrites the same entries. A T0
        // already paired with a different T1 throws, with firstMessage formatted using t0. This
        // check compares with the stored value's Equals, not with the comparer given to the
        // constructor.
        if (this.forward.TryGetValue(t0, out var t11) && !t11.Equals(t1))
        {
            throw new ArgumentException(StringHelper.Format(this.firstMessage,
                global::System.Globalization.CultureInfo.InvariantCulture, t0));
        }

        if (this.backward.TryGetValue(t1, out var t03) && !t03.Equals(t0))
        {
            throw new ArgumentException(StringHelper.Format(this.secondMessage,
                global::System.Globalization.CultureInfo.InvariantCulture, t1));
        }

        // Both checks run before either write, so a rejected pair leaves both dictionaries
        // unchanged.
        this.forward[t0] = t1;
        this.backward[t1] = t0;
    }

    public bool TryGetSecond(
        T0 t0,
        out T1 t1)
    {
        return this.forward.TryGetValue(t0, out t1);
    }

    public bool TryGetFirst(
        T1 t1,
        out T0 t0)
    {
        return this.backward.TryGetValue(t1, out t0);
    }
}
