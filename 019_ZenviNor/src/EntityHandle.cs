/*
 * Keeps one integer that IndexOf parses out of text. Accept maps that integer to an ArrowKind for
 * the document state, and ToString substitutes it into a resource template after the shared
 * separator.
 */
using System;
using System.Runtime.CompilerServices;
internal sealed class EntityHandle : NumericFormatBase
{
    private int value;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797455);
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Drops the first two characters and the last one, then parses the rest; for example, "ab12c"
    /// gives 12. Input shorter than three characters makes Substring throw, and a non-numeric
    /// middle makes int.Parse throw.
    /// </summary>
    public override int IndexOf(string source)
    {
        string number = source.Substring(2, source.Length - 1 - 2);
        value = int.Parse(number);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        ArrowKind kind = (ArrowKind)MarkerCatalog.GetArrowKind(value);
        state.__nc4fde8c8946cafe72a91ab75(kind);
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797497).Replace(ResourceStrings2.GetString(-923331296), value.ToString());
    }
}
