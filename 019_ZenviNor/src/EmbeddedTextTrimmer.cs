/*
 * Pops one string from a reader's stack, runs a fresh FormulaTokenizer over it to take the first
 * item, and pushes back the rest of the text, that item and true; if no item comes out it pushes
 * only false. A null reader does nothing, while an empty stack, a null item or a non-string item
 * throws with the same resource message. The flag is pushed last, so the caller pops it first.
 */
using ZenviNor;
using System;
using System.IO;
internal sealed class EmbeddedTextTrimmer : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923431725));
        }
        TypedValue item = reader.PopItem();
        DocumentReader3 innerReader;
        if (item == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923431725));
        }
        else if (item is StringValue2)
        {
            string text = ((StringValue2)item).GetText();

            // The text is written with StreamWriter's default encoding and the stream is rewound,
            // so the inner reader parses from the start.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (StreamWriter streamWriter = new StreamWriter(memoryStream))
                {
                    streamWriter.Write(text);
                    streamWriter.Flush();
                    memoryStream.Position = 0L;
                    innerReader = new DocumentReader3(new StreamContainer(memoryStream));
                    innerReader.AttachSource(new FormulaTokenizer(innerReader, -1));
                    // Reads tokens until the source reports done through TryRead or an item lands
                    // on the inner stack.
                    while (!innerReader.GetSource().TryRead() && innerReader.GetItemCount() == 0)
                    {
                        innerReader.GetSource().ReadToken();
                    }
                    // On a failed parse the popped string is not pushed back; only false is.
                    if (!innerReader.HasFailed() && innerReader.GetItemCount() > 0)
                    {
                        TypedValue token = innerReader.PopItem();
                        // Only the first occurrence of the token text, the leading one, is
                        // removed.
                        string tokenText = token.ToString();
                        int tokenIndex = text.IndexOf(tokenText, StringComparison.Ordinal);
                        string value = tokenIndex < 0 ? text
                            : text.Remove(tokenIndex, tokenText.Length);
                        // For a token whose text is 12 in "12 abc", removal gives " abc" and
                        // trimming gives "abc".
                        value = value.TrimStart(' ', '\r', '\n');
                        reader.PushItem(new StringValue2(value));
                        reader.PushItem(token);
                        reader.PushItem(new BooleanValue(true));
                    }
                    else
                    {
                        reader.PushItem(new BooleanValue(false));
                    }
                }
                return;
            }
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923431725));
        }
    }
}
