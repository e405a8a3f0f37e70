/// <summary>
/// Represents ReservedStub4.
/// </summary>
internal sealed class ReservedStub4
{
    public ReservedStub4()
    {
    }
}
