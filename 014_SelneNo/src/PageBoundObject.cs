/*
 * Base for objects tied to a DjvuPage, which is kept in a serialized field under a binary
 * configuration. The private parameterless constructor, marked DefaultConstructor, leaves page
 * null.
 */
using SelneNo.FileFormats.Djvu;

[Configuration(FormatKind.Binary)]
internal abstract class PageBoundObject
{
    [Serialized]
    private DjvuPage page;

    [DefaultConstructor]
    private protected PageBoundObject()
    {
    }

    public PageBoundObject(DjvuPage page)
    {
        this.page = page;
    }

    public DjvuPage GetPage()
    {
        return page;
    }

    private void SetPage(DjvuPage value)
    {
        // Assigns only when a different instance is given, comparing by reference.
        if ((object)GetPage() != (object)value)
        {
            page = value;
        }
    }
}
