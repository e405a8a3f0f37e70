/// <summary>
/// Declares no members; the constructor does nothing.
/// </summary>
internal sealed class NullDecoderState : IResolver
{
	#region --- Constructors ---

	/// <summary>
	/// Default .ctor;
	/// </summary>
	public NullDecoderState()
	{
	}
	#endregion
}
