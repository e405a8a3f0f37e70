/*
 * Reads an array into a List<T> one element at a time through the element converter. It keeps its
 * progress in the current state frame, so that a call returning false can be resumed with the same
 * list.
 */
using System;
using System.Collections.Generic;

internal sealed class ListDeserializer<T> : GenericBase<List<T>>
{
    public ListDeserializer(ElementSource<T> source)
    {
        SetCollection(true);
        mSource = source;
    }

    private protected sealed override ConverterMode GetValueKind()
    {
        return ConverterMode.Enumerable;
    }

    internal override Type GetElementType
    {
        get { return typeof(T); }
    }

    internal override bool TryReadValue(ref ValueReader reader, Type type, SerializationContext context,
        [CollectionBuilder] ref WriterState state, out List<T> value)
    {
        ConverterBase<T> elementConverter = mSource.ElementConverter;
        // Set before any element is read, so the element converter sees the element's property
        // info.
        state.Current.PropertyInfo = mSource.ElementInfo;
        List<T> list = (List<T>)state.Current.ReturnValue;

        while (true)
        {
            // The array start is read only once; after the frame reaches ReadingElements, a
            // resumed call goes straight to the next element.
            if (state.Current.ObjectState < StackFrameState.ReadingElements)
            {
                bool isEnd;
                // When the array ends, the list held in ReturnValue is returned; an empty list is
                // returned if no element was read and none was set earlier.
                if (!DictionaryHelper.TryReadArrayStart(ref reader, elementConverter.IsSealedMode(), out isEnd))
                {
                    if (isEnd)
                    {
                        value = list ?? new List<T>();
                        return true;
                    }

                    value = null;
                    return false;
                }

                state.Current.ObjectState = StackFrameState.ReadingElements;
            }

            T item;
            bool isPopulated;
            if (!elementConverter.ReadInternal(ref reader, typeof(T), context, ref state, out item, out isPopulated))
            {
                // Elements read so far stay in ReturnValue for the next call.
                value = null;
                return false;
            }

            // Created on the first element and stored in ReturnValue, so a resumed call appends to
            // the same list.
            if (list == null)
            {
                list = new List<T>();
                state.Current.ReturnValue = list;
            }

            list.Add(item);
            state.Current.EndElement();
        }
    }

    private readonly ElementSource<T> mSource;
}
