/// <summary>
/// Passes its flag to the BaselineEncoder constructor and adds no members.
/// </summary>
internal sealed class FlagCarrier : BaselineEncoder
{
    public FlagCarrier(bool flag) : base(flag)
    {
    }
}
