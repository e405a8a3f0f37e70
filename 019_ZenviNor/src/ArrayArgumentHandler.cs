/*
 * Collects a counted argument list from the reader's item stack and passes it to the current
 * context's cqpv object. Before that it calls cqrh with a resource string; a null cqpv ends the
 * call without popping anything.
 */
using System;

internal sealed class ArrayArgumentHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
            return;

        reader.GetCurrentContext().cqrh(ResourceStrings2.GetString(-923440701), null);
        if (reader.GetCurrentContext().cqpv() == null)
            return;

        int count = reader.GetCurrentContext().cqpv().__n95879badde9b80890383f2da();
        if (reader.GetItemCount() < count)
        {
            throw new Exception(ResourceStrings2.GetString(-923432533));
        }

        TypedValue[] arguments = new TypedValue[count];
        // Filling from the end restores push order: items pushed a, b, c with count 3 pop as c, b,
        // a into slots 2, 1, 0.
        for (int index = count - 1;
             index >= 0;
             index--)
        {
            arguments[index] = reader.PopItem();
        }

        reader.GetCurrentContext().cqpv().__n918dcf3cfb922e3506c10db0(arguments);
    }
}
