/*
 * Base for parsed elements whose text starts with one of two accepted prefixes. EndOfNode records
 * which kind was read and is exposed through GetIsOpening and SetIsOpening. FormatDelimiters
 * rewrites output text to match that flag.
 */
using System;

internal abstract class DelimitedElement : NumericFormatBase
{
    internal bool EndOfNode = true;

    public abstract override int IndexOf(string text);

    public abstract override void Accept(IDocumentState state);

    protected DelimitedElement()
    {
    }

    public virtual bool GetIsOpening()
    {
        return EndOfNode;
    }

    public virtual void SetIsOpening(bool value) => EndOfNode = value;

    internal virtual void ParseDelimiter(string text)
    {
        if (!text.StartsWith(ResourceStrings2.GetString(-922802358)) &&
            !text.StartsWith(ResourceStrings2.GetString(-922802351)))
        {
            throw new NamedValue4(text.Substring(0, 1));
        }

        // The flag is false only when the first character is ')'.
        EndOfNode = ')' != text[0];
    }

    internal virtual string FormatDelimiters(string text)
    {
        if (EndOfNode)
        {
            return text;
        }

        // When the flag is false, every '(' becomes ')'; when it is true, the text is returned
        // unchanged.
        return text.Replace('(', ')');
    }
}
