using SelneNo.Shapes;

namespace SelneNo.ImageOptions;

/// <summary>
/// Use to specify options
/// for creating a multipage
/// image.
/// </summary>
public class MultipageCreateOptions
{
    /// <summary>
    /// Plain holder with no validation: any PageCount, including zero or negative, is stored as
    /// given.
    /// </summary>
    private int pageCount;
    private BeforePageExportAction beforePageExportAction;
    private AfterPageExportAction afterPageExportAction;

    /// <summary>
    /// Gets or set page count of a being creating image.
    /// </summary>
    public int PageCount
    {
        get => this.pageCount;
        set => this.pageCount = value;
    }

    /// <summary>
    /// Gets or sets callback to do something with
    /// page additional resources before exporting it.
    /// </summary>
    /// <returns>
    /// <see cref="BeforePageExportAction"/>.
    /// </returns>
    public BeforePageExportAction BeforePageExport
    {
        // Stays null unless assigned; callers decide whether a missing callback is skipped.
        get => this.beforePageExportAction;
        set => this.beforePageExportAction = value;
    }

    /// <summary>
    /// Gets or sets callback to close or dispose additional
    /// page resources after exporting them.
    /// </summary>
    /// <returns>
    /// <see cref="AfterPageExportAction"/>.
    /// </returns>
    public AfterPageExportAction AfterPageExport
    {
        // Expected to release what BeforePageExport prepared for the same page.
        get => this.afterPageExportAction;
        set => this.afterPageExportAction = value;
    }
}
