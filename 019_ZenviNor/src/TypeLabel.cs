/// <summary>
/// Formats a resource string with the simple name of the type argument T0.
/// </summary>
internal sealed class TypeLabel<T0> : ValueFormatter where T0 : NamedEntityBase
{
	private readonly string typeName = typeof(T0).Name;

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923678688), this.typeName);
	}
}
