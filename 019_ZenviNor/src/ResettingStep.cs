/// <summary>
/// Style writer whose header is a single 64-bit zero.
/// </summary>
internal sealed class ResettingStep : StyleControlObject
{
    protected override void WriteStyleHeader()
    {
        WriteInt64(0L);
    }
}
