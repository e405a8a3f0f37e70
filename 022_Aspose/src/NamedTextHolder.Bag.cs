/// <summary>
/// A processor that keeps a name string, fixed at construction, in a read-only field.
/// </summary>
internal sealed class NamedTextHolder : ProcessorBase
{
	#region --- Fields, constants ---
	/// <summary>
	/// Name
	/// </summary>
	private readonly string name;
	#endregion

	#region --- Constructor ---
	public NamedTextHolder(string name)
	{
		this.name = name;
	}
	#endregion
}
