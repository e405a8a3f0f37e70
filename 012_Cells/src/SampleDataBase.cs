/// <summary>
/// Indexed, timestamped byte payload.
/// </summary>
internal interface SampleDataBase
{
    int Index();
    byte[] Payload();
    long Timestamp();
}
