/// <summary>
/// Single getter that returns a descriptor string.
/// </summary>
interface INamed
{
    string GetDescriptor();
}
