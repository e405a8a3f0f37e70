using System.Collections.Generic;
using GalnoRas.Parser.Data;

/// <summary>
/// Represents a container document.
/// </summary>
internal sealed class PageSourceDocument : DocumentBase
{
    private TarContainer container;

    /// <summary>
    /// Determines whether the specified format is supported.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <returns>
    /// <value>
    /// <c>true</c> if the specified format is supported; otherwise, <c>false</c>.
    /// </value>
    /// </returns>
    public override bool IsValid(string format)
    {
        // Two format identifiers are accepted for this container type.
        return format == ResourceStrings.azv(844098235) ||
                format == ResourceStrings.azv(844098219);
    }

    /// <summary>
    /// Gets the container items.
    /// </summary>
    /// <returns>The container items.</returns>
    public override IEnumerable<ContainerItem> GetEncoding()
    {
        // The container is opened lazily and then reused, so repeated enumeration does not reopen
        // the source stream.
        return this.GetContainer().GetItems();
    }

    /// <summary>
    /// Gets the image areas of the document.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="options">The options.</param>
    /// <returns>The enumerable list of image areas.</returns>
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageNumber, PlacedBounds options)
    {
        // Image areas are derived from the container items. The page number and bounds arguments
        // are ignored here.
        return DocumentUtilities.GetBoundingRectangle(this.GetEncoding());
    }

    /// <summary>
    /// Releases the unmanaged resources used by this class and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            // The container owns the source stream it opened. It is nulled after disposal so that
            // repeated disposal does nothing, and a later GetContainer call would open a new one.
            if (this.container != null)
            {
                this.container.Dispose();
                this.container = null;
            }
        }

        base.ReleaseResources(disposing);
    }

    private ContainerReader GetContainer()
    {
        // The source stream is opened only on first use, and its ownership passes to the
        // container.
        if (this.container == null)
            this.container = new TarContainer(this.GetSource().OpenStream(), this.GetLoadOptions(), this.GetRoot());
        return this.container;
    }
}
