/// <summary>
/// Field-only record of three public uint fields with no logic.
/// </summary>
internal sealed class Timestamp
{
    public uint Seconds;

    public uint Minutes;

    public uint Hours;
}
