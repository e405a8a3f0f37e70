/// <summary>
/// Holds one ReaderBase reference, which stays null until something assigns it.
/// </summary>
internal sealed class HeaderHolder
{
    ReaderBase reader;
    public HeaderHolder()
    {
    }
}
