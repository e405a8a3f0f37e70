/// <summary>
/// Adds no members of its own; the private constructor forwards name and context to mb.
/// </summary>
internal sealed class LinkedHandler : mb
{
	internal LinkedHandler()
	{
	}

	private LinkedHandler(string name, ahz context) : base(name, context)
	{
	}
}
