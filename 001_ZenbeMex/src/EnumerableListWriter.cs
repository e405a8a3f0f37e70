/*
 * Serializes a collection type known only to implement IEnumerable: reading collects items into a
 * List<object>, and writing walks the enumerator. Reading works only when T can hold a
 * List<object>, so deserializing into other enumerable types fails in InitializeTarget. Writing
 * stores the enumerator in the serialization state, so a write that stops early can continue where
 * it stopped.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads and writes a collection that is only known to be enumerable.
/// </summary>
internal sealed class EnumerableListWriter<T> : ListSerializerBase<T, object> where T : IEnumerable
{
    /// <summary>
    /// True for targets such as IEnumerable or IList, and false for a concrete type like a custom
    /// collection class.
    /// </summary>
    private readonly bool mCanAssignList = typeof(T).IsAssignableFrom(typeof(List<object>));

    public EnumerableListWriter()
    {
    }

    protected override void AddItem(in object value, ref WriterState state)
    {
        ((List<object>) state.Current.ReturnValue).Add(value);
    }

    internal override bool IsMandatory()
    {
        return false;
    }

    protected override void InitializeTarget(ref ValueReader reader, [CollectionBuilder] ref WriterState state, SerializationContext context)
    {
        // When T cannot hold the list, this fails through ErrorReporter3 before any list is
        // created.
        if (!mCanAssignList)
            ErrorReporter3.ThrowCannotPopulate(GetTargetType(), ref reader, ref state);

        state.Current.ReturnValue = new List<object>();
    }

    protected override bool TryWriteItems(JsonWriter2 writer, T value, SerializationContext context, ref SerializationState state)
    {
        IEnumerator enumerator;
        // Only the first call creates the enumerator, and an empty collection finishes at once
        // with true.
        if (state.Current.CollectionEnumerator == null)
        {
            enumerator = value.GetEnumerator();
            state.Current.CollectionEnumerator = enumerator;
            if (!enumerator.MoveNext())
                return true;
        }
        else
        {
            enumerator = state.Current.CollectionEnumerator;
        }

        ConverterBase<object> converter = GetElementConverter(ref state);
        do
        {
            // Returning false leaves the stored enumerator on the current item, so the next call
            // starts again at that same item.
            if (ValueConverter2.IsDepthExceeded(ref state, writer))
                return false;

            object item = enumerator.Current;
            if (!converter.WriteCore(writer, in item, context, ref state))
                return false;

            state.Current.EndItem();
        } while (enumerator.MoveNext());

        return true;
    }
}
