/// <summary>
/// An xms error created with one fixed message from the string table.
/// </summary>
internal sealed class DefaultError : xms
{
    internal DefaultError()
        : base(StringTable.cgza(1247620246))
    {
    }
}
