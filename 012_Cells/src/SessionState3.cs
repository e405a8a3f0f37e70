/// <summary>
/// Holds a command kind and two hashtables. The two-argument constructor takes the caller's primary
/// map, while the secondary map starts empty.
/// </summary>
internal sealed class SessionState3
{
	internal PathCommand kind = PathCommand.None;

	internal System.Collections.Hashtable primaryMap = new System.Collections.Hashtable();

	internal System.Collections.Hashtable secondaryMap = new System.Collections.Hashtable();

	public SessionState3(PathCommand kind, System.Collections.Hashtable primaryMap)
	{
		this.kind = kind;
		this.primaryMap = primaryMap;
	}

	public SessionState3()
	{
	}
}
