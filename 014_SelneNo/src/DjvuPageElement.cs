using SelneNo.FileFormats.Djvu;

/// <summary>
/// A page element holding page information and page content.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class DjvuPageElement : PageBoundObject
{
    [Serialized]
    private DjvuPageBlocks pageInfo;
    [Serialized]
    private TreeNode2 pageContent;


    [DefaultConstructor]
    private protected DjvuPageElement()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuPageElement" /> class.
    /// </summary>
    /// <param name="page">Defines the host page containing this element.</param>
    /// <param name="info">The page information.</param>
    /// <param name="content">The page content.</param>
    public DjvuPageElement(DjvuPage page, DjvuPageBlocks info, TreeNode2 content)
        : base(page)
    {
        pageContent = content;
        pageInfo = info;
    }

    /// <summary>
    /// Gets the page information.
    /// </summary>
    public DjvuPageBlocks GetPageInfo()
    {
        return pageInfo;
    }

    private void SetPageInfo(DjvuPageBlocks value)
    {
        // The setters only assign when the reference is different.
        if (GetPageInfo() != value)
        {
            pageInfo = value;
        }
    }

    /// <summary>
    /// Gets the page content.
    /// </summary>
    public TreeNode2 GetPageContent()
    {
        return pageContent;
    }

    private void SetPageContent(TreeNode2 value)
    {
        if (GetPageContent() != value)
        {
            pageContent = value;
        }
    }
}
