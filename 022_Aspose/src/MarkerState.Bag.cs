/// <summary>
/// Holds a single int that starts at zero.
/// </summary>
internal sealed class MarkerState
{
	private int value;

	#region --- Constructors ---

	/// <summary>
	/// Default constructor.
	/// </summary>
	public MarkerState()
	{
	}

	#endregion
}
