/*
 * Serializes a region node by writing its node type as an unsigned 32-bit value, then the node's
 * data with a writer chosen by that type. Combining types use a payload writer tagged with the
 * matching record handle, rectangle and path nodes use their own writers, and empty or infinite
 * nodes write only the type.
 */
using System.IO;

internal sealed class RegionNodeSerializer : RecordWriterBase
{
	internal override void Write(Record3 record, BinaryWriter writer)
	{
		// The cast throws InvalidCastException when the record is not a RegionNodeRecord.
		RegionNodeRecord node = (RegionNodeRecord)record;
		writer.Write((uint)node.NodeType());
		switch (node.NodeType())
		{
		case RegionNodeDataType.RegionNodeDataTypeAnd:
			new BinaryPayloadWriter(ObjectRecord.RecordHandle.And).Write(node.Data(), writer);
			break;
		case RegionNodeDataType.RegionNodeDataTypeOr:
			new BinaryPayloadWriter(ObjectRecord.RecordHandle.Or).Write(node.Data(), writer);
			break;
		case RegionNodeDataType.RegionNodeDataTypeXor:
			new BinaryPayloadWriter(ObjectRecord.RecordHandle.Xor).Write(node.Data(), writer);
			break;
		case RegionNodeDataType.RegionNodeDataTypeExclude:
			new BinaryPayloadWriter(ObjectRecord.RecordHandle.Exclude).Write(node.Data(), writer);
			break;
		case RegionNodeDataType.RegionNodeDataTypeComplement:
			new BinaryPayloadWriter(ObjectRecord.RecordHandle.Complement).Write(node.Data(), writer);
			break;
		case RegionNodeDataType.RegionNodeDataTypeRect:
			new HeaderWriter3().WriteFields(node.Data(), writer);
			break;
		case RegionNodeDataType.RegionNodeDataTypePath:
			new ExifEntryWriter().WriteEntry(node.Data(), writer);
			break;
		// Types not listed in the switch also write only the type.
		case RegionNodeDataType.RegionNodeDataTypeEmpty:
		case RegionNodeDataType.RegionNodeDataTypeInfinite:
			break;
		}
	}
}
