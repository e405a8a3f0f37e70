/// <summary>
/// Abstract document part: returns one GroupBase header, six typed arrays of child items and one
/// string through Text3.
/// </summary>
internal abstract class DocumentPartBase : CompositeNode4
{
    internal abstract GroupBase Header();

    internal abstract ResourceBase2[] Paragraphs();

    internal abstract NamedComponentBase[] Tables();

    internal abstract CellRange[] Images();

    internal abstract HeaderItem[] Hyperlinks();

    internal abstract FooterItem[] Footers();

    internal abstract NumberStyleBase[] Styles();

    internal abstract string Text3();
}
