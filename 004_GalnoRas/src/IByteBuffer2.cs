/// <summary>
/// Byte buffer that fills or reads into a caller-supplied array and reports its length.
/// </summary>
internal interface IByteBuffer2
{
	void Fill([ParameterHint((HintValue)4)] byte[] buffer);

	byte[] Read([ParameterHint((HintValue)4)] byte[] buffer);

	int Length();
}
