/*
 * Calls ReadCount before writing, and writes a zero 64-bit value through reader during
 * preprocessing.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CounterUcsRecord : StyleTableEntry
{
	protected override void OnBeforeWrite()
	{
		ReadCount();
	}

	protected override void OnPreProcess()
	{
		reader.WriteInt64(0L);
	}
}
