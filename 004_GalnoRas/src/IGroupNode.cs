/// <summary>
/// IContentProvider that exposes a parent IContentProvider.
/// </summary>
internal interface IGroupNode : IContentProvider
{
    IContentProvider Parent();
}
