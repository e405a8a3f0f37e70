/// <summary>
/// Has no content of its own; everything comes from BlockBase.
/// </summary>
internal sealed class EmptyBlock : BlockBase
{
	#region --- Constructors ---

	/// <summary>
	/// Basic .ctor
	/// </summary>
	public EmptyBlock()
	{
	}
	#endregion
}
