/// <summary>
/// A class with no state or behavior beyond its empty constructor.
/// </summary>
internal sealed class EmptyHolder2
{
	public EmptyHolder2() { }
}
