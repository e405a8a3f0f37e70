/*
 * Reads a region node from binary data. A 32-bit tag comes first, and it chooses the reader for
 * the rest of the payload: a rectangle, a path, or one of five boolean combinations. The result is
 * a TaggedNode that carries both the tag and the data read.
 */
using System.IO;

internal sealed class RegionNodeReader : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		TaggedNode regionNode = new TaggedNode();
		regionNode.SetTag((RegionNodeKind)reader.ReadUInt32());
		ChangeNotifier3 nodeData = null;
		// A tag matching no case reads no more bytes and leaves the inner data null.
		switch (regionNode.GetTag())
		{
		case RegionNodeKind.RegionNodeDataTypeRect:
			nodeData = (FloatRect3)new Vector3Reader().ReadPayload(reader);
			break;
		case RegionNodeKind.RegionNodeDataTypePath:
			nodeData = (TypedCountKey)new ListDeserializer().ReadPayload(reader);
			break;
		case RegionNodeKind.RegionNodeDataTypeAnd:
			// All five boolean kinds use the same reader type and differ only in the operation
			// passed to it.
			nodeData = (BooleanExpression)new PairedEntityReader(BooleanExpression.BooleanOperation.And).ReadPayload(reader);
			break;
		case RegionNodeKind.RegionNodeDataTypeOr:
			nodeData = (BooleanExpression)new PairedEntityReader(BooleanExpression.BooleanOperation.Or).ReadPayload(reader);
			break;
		case RegionNodeKind.RegionNodeDataTypeXor:
			nodeData = (BooleanExpression)new PairedEntityReader(BooleanExpression.BooleanOperation.Xor).ReadPayload(reader);
			break;
		case RegionNodeKind.RegionNodeDataTypeExclude:
			nodeData = (BooleanExpression)new PairedEntityReader(BooleanExpression.BooleanOperation.Exclude).ReadPayload(reader);
			break;
		case RegionNodeKind.RegionNodeDataTypeComplement:
			nodeData = (BooleanExpression)new PairedEntityReader(BooleanExpression.BooleanOperation.Complement).ReadPayload(reader);
			break;
		}
		regionNode.SetInner(nodeData);
		return regionNode;
	}
}
