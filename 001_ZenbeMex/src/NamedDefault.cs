/// <summary>
/// Default named format.
/// </summary>
internal sealed class NamedDefault : NamedFormat
{
	/// <summary>
	/// Parameterless; every setting of this format is fixed here.
	/// </summary>
	internal NamedDefault()
		: base(StringTable.GetString(1247613963), true, null, ArrayBuilder.Default)
	{
	}
}
