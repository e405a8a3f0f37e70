/// <summary>
/// Returns the single ifl created at construction, whatever node is passed.
/// </summary>
internal sealed class ContextProvider3 : FilterBase
{

	private ifl resolved;

	public ContextProvider3()
	{
		this.resolved = new ifl();
	}

	public ifl ResolveFlag(Node2 node)
	{
		return this.resolved;
	}
}
