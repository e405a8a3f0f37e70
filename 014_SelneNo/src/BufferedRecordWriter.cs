/// <summary>
/// Hands each flushed block of pyv to bcne.ProcessBuffer and writes no trailer.
/// </summary>
internal sealed class BufferedRecordWriter : LzwEncoder2
{
	protected override void FlushBlock(int length)
	{
		bcne.ProcessBuffer(pyv, length);
	}

	protected override void WriteTrailer()
	{
	}
}
