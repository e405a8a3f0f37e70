/// <summary>
/// An EmptyBase subclass whose only member is an empty constructor.
/// </summary>
internal sealed class EmptyRenderer2 : EmptyBase
{
	#region --- Constructor ---
	public EmptyRenderer2()
	{
	}
	#endregion
}
