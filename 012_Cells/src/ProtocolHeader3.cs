/// <summary>
/// Type-207 record; its body byte 0 is 1 when view.zle, else 0.
/// </summary>
internal sealed class ProtocolHeader3 : RecordBase3
{
	internal ProtocolHeader3(ConsolidatedView view)
	{
		typeCode = 207;
		bodyBytes = new byte[2];
		if (view.zle)
		{
			bodyBytes[0] = 1;
		}
	}
}
