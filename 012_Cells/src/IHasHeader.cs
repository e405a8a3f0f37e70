/// <summary>
/// Contract that exposes a single ArgumentListBase through GetHeader.
/// </summary>
internal interface IHasHeader
{
    ArgumentListBase GetHeader();
}
