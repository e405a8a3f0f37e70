/// <summary>
/// Adds no members; it only passes the parent to the DirectoryEntry constructor.
/// </summary>
internal abstract class PassThroughBase : DirectoryEntry
{
	protected PassThroughBase(DirectoryEntry parent)
		: base(parent)
	{
	}
}
