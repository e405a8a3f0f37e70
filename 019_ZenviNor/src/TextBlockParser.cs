/*
 * Splits a multi-line current name into separate name entries and starts a new element; IsReady
 * always reports false.
 */
using System;

internal sealed class TextBlockParser : IReadinessChecker
{
    public bool TryRead(ParseState3 contents, ref HandlerChain results)
    {
        // An empty name or a missing names or entries stack makes TryRead return false with no
        // state changed.
        if (string.IsNullOrEmpty(contents.GetCurrentName()))
        {
            return false;
        }

        if (contents.GetNames() == null)
        {
            return false;
        }

        if (contents.GetEntries() == null)
        {
            return false;
        }

        string[] texts = contents.GetCurrentName().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        // Lines are pushed last first: "a", CRLF, "b" splits into a and b (blank lines are
        // dropped), b goes in first, so a LIFO stack pops a first.
        for (int i = texts.Length - 1; i >= 0; i--)
        {
            contents.GetNames().Push(texts[i]);
        }

        contents.SetFormatter(new ParseToken());

        ElementNode main = new ElementNode();
        main.SetName(ResourceStrings2.GetString(-923273237));

        contents.GetEntries().Push(main);

        return true;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady()
    {
        return false;
    }
}
