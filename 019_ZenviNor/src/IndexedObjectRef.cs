/*
 * Keeps an integer index that is parsed from text and written back through a resource template;
 * Accept does nothing.
 */
using System;

internal sealed class IndexedObjectRef : NumericFormatBase
{
    private int index;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922798063);
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public override int IndexOf(string rawValue)
    {
        // Drops the first two characters and the last one: for a six-character value, Substring(2,
        // 3) keeps the middle three for int.Parse. A value shorter than three characters makes
        // Substring throw.
        string indexText = rawValue.Substring(2, rawValue.Length - 1 - 2);
        this.index = int.Parse(indexText);
        return 0;
    }

    public override void Accept(IDocumentState headerInstance)
    {
        return;
    }

    public override string ToString()
    {
        string res = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797593).Replace(ResourceStrings2.GetString(-923331296), this.index.ToString());
        return res;
    }
}
