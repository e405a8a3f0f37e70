/// <summary>
/// Writes an ExtendedRecord as its oRiFd value cast to uint, then d() through BlockWriter3, then
/// oRiFd again through BoundsWriter.
/// </summary>
internal sealed class RecordSerializer : RecordWriter4
{
	internal override void Write(System.IO.BinaryWriter writer, Record2 record)
	{
		ExtendedRecord extendedRecord = (ExtendedRecord)(object)record;
		writer.Write((uint)((BaseRecord)extendedRecord).oRiFd());
		new BlockWriter3().WriteValue(writer, extendedRecord.d());
		new BoundsWriter().WriteValue(writer, ((BaseRecord)extendedRecord).oRiFd());
	}
}
