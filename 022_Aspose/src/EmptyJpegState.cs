internal sealed class EmptyJpegState
{
	/// <summary>
	/// Initializes a new instance of the <see cref="EmptyJpegState" /> class.
	/// </summary>
	public EmptyJpegState()
	{
	}
}
