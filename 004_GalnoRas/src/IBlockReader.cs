/// <summary>
/// Reads SearchIndexContext blocks by string, with checks for more data and for the end.
/// </summary>
internal interface IBlockReader
{
    bool HasMore();

    bool IsEnd();

    SearchIndexContext ReadBlock(string p0);
}
