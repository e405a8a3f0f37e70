/*
 * Writes a record cast to SerializableRecord, emitting its primary data when parts has flag 1 and
 * then its item when parts has flag 2.
 */
using System.IO;

internal sealed class FlaggedSerializer : ComponentSerializer
{
	private readonly SerializationParts parts;

	internal FlaggedSerializer(SerializationParts parts)
	{
		this.parts = parts;
	}

	internal override void Write(RecordBase record, BinaryWriter writer)
	{
		SerializableRecord obj = (SerializableRecord)(object)record;
		if (((int)parts & 1) != 0)
		{
			new PrimaryDataSerializer().Write(obj.GetPrimaryData(), writer);
		}
		if (((int)parts & 2) != 0)
		{
			new ItemWriter().WriteItem(obj.GetItem(), writer);
		}
	}
}
