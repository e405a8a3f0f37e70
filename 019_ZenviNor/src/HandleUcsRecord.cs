/*
 * Calls ReadCount when writing starts, and writes a zero 64-bit value through reader when
 * preparing.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class HandleUcsRecord : VportRecord
{
	protected override void OnWriteStart()
	{
		ReadCount();
	}

	protected override void OnPrepare()
	{
		reader.WriteInt64(0L);
	}
}
