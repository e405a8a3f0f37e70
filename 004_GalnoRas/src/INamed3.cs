/// <summary>
/// Declares two read-write string properties, Name and NameU.
/// </summary>
internal interface INamed3
{
	string Name
	{
		get;
		set;
	}

	string NameU
	{
		get;
		set;
	}
}
