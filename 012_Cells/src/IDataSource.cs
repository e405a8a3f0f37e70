/// <summary>
/// Contract with three GetData overloads: no argument, an int, or a Stream that yields an IReader.
/// </summary>
internal interface IDataSource
{
    object GetData();

    int GetData(int i);

    IReader GetData(System.IO.Stream s);
}
