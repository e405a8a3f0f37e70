/*
 * Writes a resource set as ten bytes, one per getter, in fixed order from owner to visual style;
 * any value above 255 keeps only its low eight bits.
 */
using System.IO;

internal sealed class MetricsSerializer : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
	{
		ResourceSet resources = (ResourceSet)(object)record;
		writer.Write((byte)resources.GetOwner());
		writer.Write((byte)resources.GetLayer());
		writer.Write((byte)resources.GetLineType());
		writer.Write((byte)resources.GetTextStyle());
		writer.Write((byte)resources.GetDimStyle());
		writer.Write((byte)resources.GetViewport());
		writer.Write((byte)resources.GetBlock());
		writer.Write((byte)resources.GetMaterial());
		writer.Write((byte)resources.GetPlotStyle());
		writer.Write((byte)resources.GetVisualStyle());
	}
}
