/// <summary>
/// Writes a string together with an integer in one call.
/// </summary>
internal interface IDataWriter
{
    void WriteData(string p0, int p1);
}
