/// <summary>
/// Holds no state; its constructor does nothing.
/// </summary>
internal sealed class EmptyDescriptor
{
    public EmptyDescriptor()
    {
	}
}
