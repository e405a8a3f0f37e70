/*
 * A selector that holds fixed text. It returns that text from ToString, reports element-level
 * specificity, and leaves equality to SelectorEqualityComparer2.
 */
using System;
using System.Diagnostics;

internal sealed class TextValue3 : ContentElement, ISelector, IEquatable<ISelector>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _text;

    public TextValue3(string text)
    {
        _text = text;
    }

    public string GetText()
    {
        return _text;
    }

    public override string ToString()
    {
        return _text;
    }

    public Specificity Total()
    {
        return Specificity.ElementSelector;
    }

    /// <summary>
    /// Creates a new comparer on each call; only the ISelector overload is defined here.
    /// </summary>
    public bool Equals(ISelector other)
    {
        SelectorEqualityComparer2 comparer = new SelectorEqualityComparer2();
        return comparer.Equals(this, other);
    }
}
