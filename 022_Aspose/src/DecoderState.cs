/// <summary>
/// Decoding state made of a mark, an output count, samples and flags, none of which the constructor
/// sets.
/// </summary>
internal sealed class DecoderState
{
	private uint mark;
	private int outCount;
	private int[] samples;
	private bool littleEndian;
	private bool endOfStream;
	private bool hit;
	private bool keep;
	private bool tooBig;

	public DecoderState()
	{
	}
}
