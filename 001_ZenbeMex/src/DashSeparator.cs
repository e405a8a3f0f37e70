/// <summary>
/// A CharSeparator fixed to the '-' character, passing true as the base's first argument.
/// </summary>
internal sealed class DashSeparator : CharSeparator
{
    public DashSeparator()
        : base(true, '-')
    {
    }
}
