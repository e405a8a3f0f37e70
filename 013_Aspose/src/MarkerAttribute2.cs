/// <summary>
/// Has no members and takes no arguments, so only its presence carries meaning.
/// </summary>
sealed class MarkerAttribute2 : System.Attribute
{
	public MarkerAttribute2() { }
}
