/*
 * Takes the top item from a reader's stack and, if it is a string key, marks it executable and
 * feeds it back to the same reader as source text. Any other item type raises an exception.
 */
using System;
using System.IO;

internal sealed class ObjectStreamWriter2 : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // A null reader, or one with no items, makes the call return without doing anything.
        if (reader == null)
        {
            return;
        }

        if (reader.GetItemCount() < 1)
        {
            return;
        }

        TypedValue item = reader.PopItem();
        if (item is StringKey)
        {
            item.SetTypeInfo(BlockFlags.Executable);
            // Each pass builds a new stream from the item text, rewinds it and attaches a fresh
            // tokenizer. Passes repeat until the reader reports ready or closed.
            do
            {
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(ResourceStrings2.GetString(-923309554), (object)item);
                writer.Write(ResourceStrings2.GetString(-923334665));
                writer.Flush();
                stream.Seek(0L, SeekOrigin.Begin);
                reader.LoadStream(stream);
                reader.AttachSource(new FormulaTokenizer(reader, -1));
                while (!reader.GetSource().IsSpacing() && stream.Position <= stream.Length - 1L && !reader.IsReady() && !reader.IsClosed())
                {
                    reader.GetSource().ReadToken();
                }
            }
            while (!reader.IsReady() && !reader.IsClosed());

            // Ready is reset to false after the loop, so it does not stay set once this call
            // returns.
            if (reader.IsReady())
            {
                reader.SetReady(false);
            }

            return;
        }

        throw new Exception(ResourceStrings2.GetString(-923438534));
    }
}
