/// <summary>
/// Message type that adds nothing but one fixed string-table text passed to its base.
/// </summary>
internal sealed class DefaultMessage : fiz
{
    internal DefaultMessage()
        : base(StringTable.cgza(1247620860))
    {
    }
}
