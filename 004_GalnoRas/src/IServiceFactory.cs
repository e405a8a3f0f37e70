/// <summary>
/// Creates the file locator, lookup provider and text operations services.
/// </summary>
internal interface IServiceFactory
{
    IFileLocator CreateLocator();

    ILookupProvider CreateLookup();

    TextOperations CreateTextOperations();
}
