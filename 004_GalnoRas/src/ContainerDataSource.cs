/*
 * Exposes the entries of a tar container and the image areas found in them. The TarContainer is
 * created lazily, on the first GetContainers call, from the document stream with the current load
 * options and settings. It is reused until DisposeResources(true) releases it.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System.Collections.Generic;

internal sealed class ContainerDataSource : DocumentParserBase
{
    private TarContainer container;

    public override bool SupportsFeature(string containerName)
    {
        // The match is exact and case-sensitive; "images" is not supported.
        return containerName == "Container" || containerName == "Images";
    }

    public override IEnumerable<ContainerItem> GetContainers() => GetContainer().GetItems();

    /// <summary>
    /// pageIndex and options are ignored, and AreaFilter scans every container item.
    /// </summary>
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions options) => AreaFilter.GetImageAreas(GetContainers());

    protected override void DisposeResources(bool disposing)
    {
        if (disposing) //-V3051 //-V3053
        {
            if (container != null)
            {
                container.Dispose();
                // Clearing the field means a later GetContainer call builds a new container
                // instead of reusing a disposed one.
                container = null; //-V3008
            }
        }
        base.DisposeResources(disposing);
    }

    private ArchiveReader GetContainer()
    {
        if (container == null)
        {
            container = new TarContainer(GetDocument().GetStream(), GetLoadOptions(), GetSettings());
        }
        return container;
    }
}
