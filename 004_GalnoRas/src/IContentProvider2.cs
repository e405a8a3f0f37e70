/// <summary>
/// Exposes content as a DataSourceHandle through a single getter.
/// </summary>
internal interface IContentProvider2
{
    DataSourceHandle GetContent();
}
