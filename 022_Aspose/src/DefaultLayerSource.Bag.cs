/// <summary>
/// Adds nothing of its own; everything comes from CodecBase3.
/// </summary>
internal sealed class DefaultLayerSource : CodecBase3
{
	#region --- Constructors ---

	/// <summary>
	/// Default .ctor.
	/// </summary>
	public DefaultLayerSource()
	{
	}
	#endregion
}
