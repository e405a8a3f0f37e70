/*
 * Wraps a string fixed at construction; SetText is private, so GetText returns the constructor's
 * argument.
 */
using System;

internal sealed class TextHolder : TextBase
{
    private String text;

    public TextHolder(String a) : base()
    {
        this.SetText(a);
    }

    public String GetText()
    {
        return text;
    }

    private void SetText(String a)
    {
        text = a;
    }
}
