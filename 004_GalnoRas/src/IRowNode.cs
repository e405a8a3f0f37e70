/// <summary>
/// IContentProvider exposing a sibling IContentProvider.
/// </summary>
internal interface IRowNode : IContentProvider
{
    IContentProvider Sibling();
}
