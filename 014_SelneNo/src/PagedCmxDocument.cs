/*
 * CMX document whose Pages property returns the exact list given to the public constructor, not a
 * copy; the parameterless constructor leaves it null.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;

[Configuration(FormatKind.Cmx)]
internal sealed class PagedCmxDocument : CmxDocument, IRecordWriter
{
    [Serialized]
    private IList<CmxPage> pages;
    [DefaultConstructor]
    private protected PagedCmxDocument() {}
    public PagedCmxDocument(IList<CmxPage> pages)
    {
        this.pages = pages;
    }

    public override IList<CmxPage> Pages => pages;

    public void WriteRecord(string name, long position, System.Type type)
    {
    }
}
