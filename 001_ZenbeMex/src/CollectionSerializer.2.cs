/*
 * Reads and writes IList-based types through the StateProcessor machinery. On read, each element
 * is added to the list held in the cursor state, and a list that reports IsReadOnly after
 * resolution is dropped with a diagnostic. On write, items are emitted from a saved position so
 * that an interrupted write can resume. ConfigureFactory supplies a List<object> factory when none
 * is set and the type accepts one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Serializer for <see cref="System.Collections.Generic.List{T}"/>.
/// </summary>
/// <typeparam name="T0">List type.</typeparam>
internal sealed class CollectionSerializer<T0> : StateProcessor<T0, object>
    where T0 : System.Collections.IList
{
    /// <summary>
    /// Initializes new instance of <see cref="CollectionSerializer{T0}"/>.
    /// </summary>
    public CollectionSerializer() : base()
    { }

    /// <inheritdoc />
    internal override bool IsListBased()
    {
        return true;
    }

    /// <inheritdoc />
    protected override void ApplyState2(in object d, ref CursorState e)
    {
        var x = (T0)e.current.dfgp;
        x.Add(d);
        if (acyv())
            e.current.dfgp = x;
    }

    /// <inheritdoc />
    protected override void InvokeResolver(ref Reader2 d, [Argument] ref CursorState e, SerializationContext x)
    {
        base.InvokeResolver(ref d, ref e, x);
        // A read-only list cannot take Add, so the current value is cleared and the failure is
        // reported against the acya() type.
        if (((T0)e.current.dfgp).IsReadOnly)
        {
            e.current.dfgp = null;
            Diagnostics2.awnq(acya(), ref d, ref e);
        }
    }

    /// <inheritdoc />
    protected override bool ProcessValue(ValueWriter d, T0 e, SerializationContext x, ref WriteState y)
    {
        var items = (System.Collections.IList)e;
        // The saved position cvsh lets a resumed write continue at the item where it stopped.
        var i = y.ccdm.cvsh;
        var ser = StateProcessor<T0, object>.GetCachedValue(ref y);
        // The fast path writes every remaining item with no suspension checks; it is used only
        // when ser.acyg() is true and cvsm has no value.
        if (ser.acyg() && !y.ccdm.cvsm.HasValue)
        {
            while (i < items.Count)
            {
                ser.zvh(d, items[i], x);
                i++;
            }
        }
        else
        {
            while (i < items.Count)
            {
                if (!ser.deec(d, items[i], x, ref y))
                {
                    // The failing item's index is saved, so the next call retries that same item.
                    y.ccdm.cvsh = i;
                    return false;
                }

                y.ccdm.cvso();

                if (JsonConverter.acyc(ref y, d))
                {
                    // Here the item has already been written, so the index after it is saved.
                    y.ccdm.cvsh = ++i;
                    return false;
                }

                i++;
            }
        }

        return true;
    }

    /// <inheritdoc />
    internal override void ConfigureFactory(CallState d, SerializationContext e)
    {
        // A factory is set only if none exists and a List<object> fits the target type.
        if (d.fkhc == null && acya().IsAssignableFrom(typeof(List<object>)))
            d.fkhc = () => new List<object>();
    }
}
