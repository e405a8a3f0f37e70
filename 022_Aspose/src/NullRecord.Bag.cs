/// <summary>
/// Has no members; the constructor does nothing.
/// </summary>
internal sealed class NullRecord
{
	#region --- Constructors ---

	/// <summary>
	/// Default .ctor.
	/// </summary>
	public NullRecord()
	{
	}
	#endregion
}
