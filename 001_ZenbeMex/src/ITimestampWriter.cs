/// <summary>
/// Writes one long timestamp value through a single method.
/// </summary>
internal interface ITimestampWriter
{
    void WriteTimestamp(long timestamp);
}
