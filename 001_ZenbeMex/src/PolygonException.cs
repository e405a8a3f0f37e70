/// <summary>
/// ExceptionBase with one parameterless constructor and a fixed StringTable message.
/// </summary>
internal sealed class PolygonException : ExceptionBase
{
	internal PolygonException()
		: base(StringTable.Get(1247618631))
	{
	}
}
