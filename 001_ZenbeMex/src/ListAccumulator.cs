/*
 * Collects deserialized elements into a temporary List and converts it to the target collection
 * type at the end. BeginCollect places a new list in the cursor state, AddElement appends to that
 * list, and EndCollect replaces it with the output of the descriptor's factory, so the three must
 * run in that order.
 */
using System;
using System.Collections.Generic;

internal class ListAccumulator<TCollection, TElement> : CollectorBase<TCollection, TElement>
    where TCollection : IEnumerable<TElement>
{
    public ListAccumulator()
    {
    }

    /// <summary>
    /// The cast requires that BeginCollect has already stored a List&lt;TElement&gt; in the state.
    /// </summary>
    protected sealed override void AddElement(in TElement element, ref CursorState state)
    {
        ((List<TElement>)state.current.Result).Add(element);
    }

    internal sealed override bool IsSingleValue()
    {
        return false;
    }

    internal override bool AllowsNull()
    {
        return false;
    }

    protected sealed override void BeginCollect(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context)
    {
        state.current.Result = new List<TElement>();
    }

    internal sealed override bool IsCollection()
    {
        return true;
    }

    /// <summary>
    /// The descriptor's factory must be a Func from IEnumerable&lt;TElement&gt; to TCollection, or
    /// the cast throws.
    /// </summary>
    protected sealed override void EndCollect(ref CursorState state, SerializationContext context)
    {
        Func<IEnumerable<TElement>, TCollection> factory =
            (Func<IEnumerable<TElement>, TCollection>)state.current.Descriptor.GetFactory();

        state.current.Result = factory((List<TElement>)state.current.Result);
    }
}
