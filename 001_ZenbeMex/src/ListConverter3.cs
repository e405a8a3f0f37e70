/*
 * Reads and writes ArrayRange<T0> values. Reading fills a List<T0> one item at a time, and writing
 * hands the range's buffer to ArrayItemSerializer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ListConverter3<T0> : ListSerializerBase<ArrayRange<T0>, T0>
{
    public ListConverter3()
    {
    }

    [SpecialName]
    internal override Boolean IsDeferred()
    {
        return false;
    }

    [SpecialName]
    public override Boolean IsComplete()
    {
        return true;
    }

    internal override Boolean TryConvert(ref ValueReader d, Type e, SerializationContext x, [CollectionBuilder] ref WriterState y, out ArrayRange<T0> @as)
    {
        // A null value gives a default range and succeeds without reaching the base reader.
        if (d.GetValueKind() == ValueKind.Null)
        {
            @as = default(ArrayRange<T0>);
            return true;
        }
        return base.TryConvert(ref d, e, x, ref y, out @as);
    }

    /// <summary>
    /// Casts the collection to List&lt;T0&gt;, so InitializeList must already have run for the same
    /// state.
    /// </summary>
    protected override void AddItem(in T0 d, ref WriterState e)
    {
        ((List<T0>) e.current.collection).Add(d);
    }

    protected override void InitializeList(ref ValueReader d, [CollectionBuilder] ref WriterState e, SerializationContext x)
    {
        e.current.collection = new List<T0>();
    }

    [SpecialName]
    internal sealed override Boolean IsCollectionType()
    {
        return true;
    }

    protected override Boolean ConvertItems(JsonWriter2 d, ArrayRange<T0> e, SerializationContext x, ref SerializationState y)
    {
        // The buffer is cast to ReadOnlyBuffer<T0>, and a buffer of any other type throws.
        return ArrayItemSerializer<T0>.WriteItems(d, (ReadOnlyBuffer<T0>) e.GetBuffer(), x, ref y);
    }
}
