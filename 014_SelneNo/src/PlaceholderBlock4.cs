/// <summary>
/// Stateless class with only a parameterless constructor and no other members.
/// </summary>
sealed class PlaceholderBlock4
{
	public PlaceholderBlock4()
	{
	}
}
