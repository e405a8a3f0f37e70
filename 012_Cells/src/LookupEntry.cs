/// <summary>
/// Holds a name, offset, priority, string parts and a handler; both constructors set Priority to
/// -1, and the parameterless one also sets Offset to -1, leaves Parts null and leaves Handler
/// unset.
/// </summary>
internal sealed class LookupEntry
{
	internal string Name;
	internal int Offset;
	internal int Priority;
	internal string[] Parts;
	internal Worksheet3 Handler;

	internal LookupEntry()
	{
		this.Name = string.Empty;
		this.Offset = -1;
		this.Priority = -1;
		this.Parts = null;
	}

	internal LookupEntry(string name, int offset, string[] parts, Worksheet3 handler)
	{
		this.Name = name;
		this.Offset = offset;
		this.Priority = -1;
		this.Parts = parts;
		this.Handler = handler;
	}
}
