/*
 * Pops a key and then a stream source from the reader, opens the stream named by the key and loads
 * it. A null reader does nothing, and a null stream loads nothing.
 */
using System;

internal sealed class StreamLinker : NamedReference
{
    internal override void Accept(DocumentReader3 value)
    {
        if (value == null)
        {
            return;
        }

        // The key is popped first, so it must sit above the source on the reader.
        TypedValue nod = value.PopItem();
        TypedValue icnod = value.PopItem();

        if (icnod is IStreamOpener && nod is StringKey)
        {
            System.IO.Stream stream = ((IStreamOpener)icnod).OpenStream(nod as StringKey);
            if (stream != null)
            {
                value.LoadStream(stream);
            }
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923435320));
        }
    }
}
