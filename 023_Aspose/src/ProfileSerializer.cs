/*
 * Writes a RegionObject as six fields, then its nested record through BinaryRecordWriter, then
 * each item in array order. The cast throws for any other Record4, and no item count is written
 * here.
 */
using System.IO;

internal sealed class ProfileSerializer : SerializerBase
{
	public ProfileSerializer()
	{
	}

	internal override void WriteRecord(BinaryWriter writer, Record4 record)
	{
		RegionObject region = (RegionObject)record;
		writer.Write(region.GetField1());
		writer.Write(region.GetField2());
		writer.Write(region.GetField3());
		writer.Write(region.GetField4());
		writer.Write(region.GetField5());
		writer.Write(region.GetField6());
		new BinaryRecordWriter().WriteRecord(writer, region.GetRecord());
		for (int i = 0; i < region.GetItems().Length; i++)
		{
			new ItemSerializer().WriteRecord(writer, region.GetItems()[i]);
		}
	}
}
