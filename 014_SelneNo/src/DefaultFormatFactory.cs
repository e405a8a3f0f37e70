[Label]
internal sealed class DefaultFormatFactory : IPageProvider
{
    /// <summary>
    /// Creates a new entity instance.
    /// </summary>
    /// <returns>New entity instance.</returns>
    public CadEntity5 GetPage()
    {
        return new EntityHandlerOne();
    }
}
