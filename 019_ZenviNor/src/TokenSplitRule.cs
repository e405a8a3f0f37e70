/*
 * Splits text held on the reader's stack. It pops the separator and then the text, splits at the
 * first ordinal match, and pushes the right part, the separator, the left part and true, so the
 * left part sits just below true; with no match it pushes the text back followed by false.
 */
using System;

/// <summary>
/// Splits a text by a separator.
/// </summary>
internal sealed class TokenSplitRule : NamedReference
{
    internal override void Accept(DocumentReader3 rasterizer)
    {
        StringValue2 spText;
        string text;
        // A null reader is ignored, but fewer than two items, a non-string item, or an empty text
        // or separator throws.
        if (rasterizer == null)
        {
            return;
        }

        if (rasterizer.GetItemCount() < 2)
        {
            throw new Exception("Index of separator in text is less than 2.");
        }

        StringValue2 string1 = rasterizer.PopItem() as StringValue2;
        StringValue2 string2 = rasterizer.PopItem() as StringValue2;

        spText = string2;
        if (string1 == null || spText == null)
        {
            throw new Exception("Index of separator in text is less than 2.");
        }

        text = spText.GetText();
        string sep = string1.GetText();

        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(sep))
        {
            throw new Exception("Index of separator in text is less than 2.");
        }
        // For example, text "a,b,c" with separator "," gives index 1, left part "a" and right part
        // "b,c".
        int index = text.IndexOf(sep, StringComparison.Ordinal);

        if (index != -1)
        {
            string left = text.Substring(0, index);
            string right = text.Substring(index + sep.Length);
            rasterizer.PushItem(new StringValue2(right));
            rasterizer.PushItem(new StringValue2(sep));
            rasterizer.PushItem(new StringValue2(left));
            rasterizer.PushItem(new BooleanValue(true));
        }
        else
        {
            rasterizer.PushItem(new StringValue2(text));
            rasterizer.PushItem(new BooleanValue(false));
        }

    }
}
