/// <summary>
/// Receives count bytes of buffer, starting at offset, tagged with an integer id.
/// </summary>
internal interface IBlockWriter
{
    void WriteBlock(int id, byte[] buffer, int offset, int count);
}
