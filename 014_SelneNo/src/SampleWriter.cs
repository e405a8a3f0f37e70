/// <summary>
/// Implements ISampleWriter with a WriteShortRun that ignores its arguments and writes nothing.
/// </summary>
internal sealed class SampleWriter : ISampleWriter {
	public void WriteShortRun(short[] samples, int offset, int count, int stride) {
	}
}
