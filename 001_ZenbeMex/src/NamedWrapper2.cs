/// <summary>
/// Wraps a name handle.
/// </summary>
internal sealed class NamedWrapper2 : NameHandle
{
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="handle">Wrapped handle.</param>
	public NamedWrapper2(NameHandle handle) : base(handle.GetName())
	{
	}


	/// <summary>
	/// The text is a fixed string-table prefix followed by the wrapped name.
	/// </summary>
	public override string ToString()
	{
		return StringTable2.Lookup(-2077942732) + this.GetName();
	}
}
