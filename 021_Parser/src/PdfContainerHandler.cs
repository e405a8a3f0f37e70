/*
 * Document handler that opens its source stream as a RarArchiveContainer on first use and reports
 * that container's items. IsValid accepts exactly two fixed strings, compared ordinally.
 */
using System.Collections.Generic;
using GalnoRas.Parser.Data;

internal sealed class PdfContainerHandler : DocumentBase
{
    public override bool IsValid(string a)
    {
        var s = a;
        if (s != ResourceStrings.GetString(844098235) && s != ResourceStrings.GetString(844098219))
        {
            return false;
        }

        return true;
    }

    public override IEnumerable<ContainerItem> GetEncoding()
    {
        var x = GetContainer().GetItems();
        return x;
    }

    public override IEnumerable<PageImageArea> GetImageAreas(int? a, PlacedBounds s)
    {
        var x = this;

        // Both arguments are ignored; the result is one bounding rectangle over all container
        // items.
        var @as = DocumentUtilities.GetBoundingRectangle(((DocumentBase)x).GetEncoding());
        return @as;
    }

    protected override void ReleaseResources(bool a)
    {
        // Clearing the field after disposing means a later GetContainer call builds a new
        // container.
        if (a && container != null)
        {
            container.Dispose();
            container = null;
        }
        base.ReleaseResources(a);
    }

    private RarArchiveContainer GetContainer()
    {
        if (container == null)
        {
            // Built lazily from the source stream, load options and root.
            container = new RarArchiveContainer(GetSource().GetStream(), GetLoadOptions(), GetRoot());
        }
        return container;
    }

    private RarArchiveContainer container;
}
