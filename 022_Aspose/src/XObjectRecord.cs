/// <summary>
/// A content block bound to a render context that reports XObject as its element kind.
/// </summary>
internal class XObjectRecord : ContentBlock
{
    internal XObjectRecord(RenderContext3 context)
        : base(context)
    {
    }

    internal override ContentElementKind ElementKind
    {
        get { return ContentElementKind.XObject; }
    }
}
