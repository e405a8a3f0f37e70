/// <summary>
/// Holds one character together with its own BorderInfo, created fresh for each instance.
/// </summary>
internal sealed class DelimiterHolder
{
	internal char Character;

	internal BorderInfo Border = new BorderInfo();
}
