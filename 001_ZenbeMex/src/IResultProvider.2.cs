/// <summary>
/// Returns a ContentEncryptor through a single result getter.
/// </summary>
internal interface IResultProvider
{
    ContentEncryptor GetResult();
}
