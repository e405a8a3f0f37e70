/// <summary>
/// An empty sealed class carrying the Marker attribute, with no state or behaviour.
/// </summary>
[Marker]
sealed class Placeholder3
{
	// Constructor
	public Placeholder3()
	{ }
}
