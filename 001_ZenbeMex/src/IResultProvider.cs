/// <summary>
/// Declares a single getter that returns a ResultSet.
/// </summary>
internal interface IResultProvider
{
    ResultSet GetResults();
}
