/// <summary>
/// Holds a name, a freshly created BorderInfo and a level that starts at one.
/// </summary>
internal sealed class ContextInfo
{
	internal string name;

	internal BorderInfo state = new BorderInfo();

	internal int level = 1;
}
