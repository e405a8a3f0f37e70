/*
 * Reads a list of T one element at a time so the read can resume. Progress and the partly built
 * list live in the cursor state, so a call that returns false can be repeated and continues where
 * it stopped. Each round reads the start token unless elements are already being read, then hands
 * one element to the source's element reader, appends it and advances.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class ListReader<T> : ValueConverter3<List<T>>
{
    private readonly ListSource<T> mSource;

    public ListReader(ListSource<T> source)
    {
        // Marks this converter as one that handles null itself.
        SetHandlesNull(true);
        mSource = source;
    }

    private protected sealed override NodeKindEnum GetElementKind()
    {
        return NodeKindEnum.List;
    }

    internal override Type ElementType
    {
        get { return typeof(T); }
    }

    internal override bool TryReadList(ref Reader2 reader, Type type, SerializationContext context, [Argument] ref CursorState state, out List<T> result)
    {
        ElementReader2<T> elementReader = mSource.ElementReader;
        state.current.Options = mSource.Options;
        // On resumption this is the list built by earlier calls; on the first call it is null.
        List<T> list = (List<T>)state.current.ReturnValue;

        while (true)
        {
            if (state.current.Progress < BindingState.ReadingElements)
            {
                bool isEnd;
                if (!BitArrayUtil.TryReadNextToken(ref reader, elementReader.GetTokenType(), out isEnd))
                {
                    if (isEnd)
                    {
                        // The end was reached; the result is null if no element was added yet.
                        result = list;
                        return true;
                    }

                    // Not enough input yet; the state keeps what has been read so far for the next
                    // call.
                    result = null;
                    return false;
                }

                // Recorded so that a resumed call skips the token step and goes straight to
                // elements.
                state.current.Progress = BindingState.ReadingElements;
            }

            T item;
            bool handled;
            if (!elementReader.TryRead(ref reader, typeof(T), context, ref state, out item, out handled))
            {
                result = null;
                return false;
            }

            // Created lazily and stored in the state, so a later resumed call appends to the same
            // list.
            if (list == null)
                state.current.ReturnValue = list = new List<T>();

            list.Add(item);
            state.current.Advance();
        }
    }
}
