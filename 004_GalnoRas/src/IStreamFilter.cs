/// <summary>
/// Named filter configured with a flag and cipher parameters, filtering byte ranges.
/// </summary>
internal interface IStreamFilter
{
    string Filter();

    void Configure(bool p0, ICipherParameters p1);

    int Offset();

    int Length();

    byte[] FilterBytes(byte[] p0, int p1, int p2);
}
