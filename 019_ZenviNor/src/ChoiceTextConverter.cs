/*
 * Converts the two Choice values to and from fixed resource strings; TryParse lower-cases its
 * input and compares it against the same two strings that Encode emits.
 */
using System;

internal sealed class ChoiceTextConverter : EnumConverterBase<Choice>
{
    public override string Encode(Choice value)
    {
        if (value == Choice.SinglePage)
        {
            return ResourceStrings2.GetString(-923524159);
        }

        if (value == Choice.MultiplePages)
        {
            return ResourceStrings2.GetString(-923305368);
        }

        // Any other Choice value has no text form and raises ArgumentException.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out Choice value)
    {
        // A null text throws NullReferenceException here.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923524159))
        {
            value = Choice.SinglePage;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923305368))
        {
            value = Choice.MultiplePages;
            return true;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
