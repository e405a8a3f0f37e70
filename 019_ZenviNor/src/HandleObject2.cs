/// <summary>
/// Adds a settable integer handle to a StyledElement; it defaults to zero.
/// </summary>
internal abstract class HandleObject2 : StyledElement
{
    private int handle;
    internal int GetHandle()
    {
        return handle;
    }
    internal void SetHandle(int a) => handle = a;
}
