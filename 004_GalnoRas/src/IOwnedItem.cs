/// <summary>
/// Content provider that also exposes its owning content provider.
/// </summary>
internal interface IOwnedItem : IContentProvider
{
    IContentProvider GetOwner();
}
