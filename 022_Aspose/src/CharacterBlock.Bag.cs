/// <summary>
/// Holds one char and passes the constant 6 to its base constructor.
/// </summary>
internal sealed class CharacterBlock : ValueNodeBase
{
	#region Fields

	private char character;
	#endregion

	public CharacterBlock() : base(6)
	{
	}
}
