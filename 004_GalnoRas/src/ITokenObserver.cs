/// <summary>
/// Receives token emissions with a source offset, a destination int array, an offset and an XOR
/// flag, plus arrays of positions.
/// </summary>
internal interface ITokenObserver
{
	void EmitToken(int srcoffset, int[] dst, int dstoffset, bool isXOr);

	void EmitPositions(int[] rgbArray, int offset);
}
