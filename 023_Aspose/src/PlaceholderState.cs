/// <summary>
/// Has no fields or behaviour beyond construction.
/// </summary>
internal sealed class PlaceholderState
{
	public PlaceholderState()
	{
	}
}
