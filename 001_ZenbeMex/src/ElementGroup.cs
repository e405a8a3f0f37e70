/*
 * Writes a named element: it opens a document scope with its name, writes its attributes, visits
 * each child in order, then closes the scope.
 */
using ZenbeMex;

internal sealed class ElementGroup : ElementNode4
{
    internal ElementGroup()
        : base(StringTable2.Lookup(-2076875024))
    { }

    /// <summary>Converts the contents of this object to Ooxml.</summary>
    internal override void Accept(HtmlStreamWriter d)
    {
        d.BeginDocument(GetName2());
        GetAttributes().Write(d);

        foreach (TreeNode3 e in GetChildren2())
            e.Accept(d);

        d.EndDocument();
    }
}
