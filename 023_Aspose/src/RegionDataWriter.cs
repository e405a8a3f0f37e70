/*
 * Writes a record's float values and then each of its items through NUY. A null float array ends
 * the write early, so the items are skipped as well.
 */
using System.IO;

internal sealed class RegionDataWriter : RecordWriterBase
{
	public RegionDataWriter()
	{
	}

	internal override void vUYiFd(Record3 record, BinaryWriter writer)
	{
		CueResult cueResult = (CueResult)record;
		if (cueResult.d() == null)
		{
			return;
		}
		if (cueResult.d().Length != 0)
		{
			BinaryWriteHelpers.WriteSingles(cueResult.d(), writer);
		}
		if (cueResult.jyn() != null && cueResult.jyn().Length != 0)
		{
			CueItem[] array = cueResult.jyn();
			foreach (CueItem item in array)
			{
				new NUY().vUYiFd(item, writer);
			}
		}
	}
}
