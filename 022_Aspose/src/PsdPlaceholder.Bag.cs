/// <summary>
/// Has no members; the constructor does nothing.
/// </summary>
internal sealed class PsdPlaceholder
{
	#region --- Constructors ---

	/// <summary>
	/// Default .ctor
	/// </summary>
	public PsdPlaceholder()
	{
	}
	#endregion
}
