/// <summary>
/// Writes one SearchIndexContext block; the write-side counterpart of the IBlockReader contract.
/// </summary>
internal interface IBlockWriter
{
    void WriteBlock(SearchIndexContext p0);
}
