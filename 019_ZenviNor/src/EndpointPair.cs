/// <summary>
/// Holds two Vector33 values as a mutable pair that the constructor sets together.
/// </summary>
internal struct EndpointPair
{
	public Vector33 First;

	public Vector33 Second;

	public EndpointPair(Vector33 first, Vector33 second)
	{
		First = first;
		Second = second;
	}
}
