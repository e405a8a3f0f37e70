/*
 * Holds where index data sits in a GLB buffer: a buffer view index, an optional byte offset and a
 * component type. SerializeProperties writes these after the base properties, each under a name
 * from ResourceStrings2. OnValidateReferences checks that the offset is non-negative and hands the
 * view index and the root's LogicalBufferViews to IsNullOrIndex. ValidateBufferView checks that
 * view against count scalars of the component type's encoding, and CreateIndexArray reads them.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Memory;
using ZenviNor.FileFormats.GLB.Validation;
using System.Collections.Generic;

internal sealed class GlbIndexExtras : ExtraProperties
{
	private int bufferViewIndex;

	private ZenviNor.FileFormats.GLB.IndexEncodingType componentType;

	private int? byteOffset;

	internal override void SerializeProperties(ValueWriter5 writer)
	{
		base.SerializeProperties(writer);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923359581), bufferViewIndex, null);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923359566), byteOffset, 0);
		ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteEnumProperty<ZenviNor.FileFormats.GLB.IndexEncodingType>(writer, ResourceStrings2.GetString(-923359615), componentType, null);
	}

	internal IntegerArray CreateIndexArray(GlbData data, int count)
	{
		// A null byte offset reads from offset 0; bufferViewIndex is not range-checked here, only
		// in OnValidateReferences.
		return new IntegerArray(data.LogicalBufferViews[bufferViewIndex].Content, byteOffset.GetValueOrDefault(), count, componentType);
	}

	protected override void OnValidateReferences(ValidationContext context)
	{
		base.OnValidateReferences(context);
		context.NonNegative((ValueLocation)ResourceStrings2.GetString(-923354919), byteOffset).IsNullOrIndex((ValueLocation)ResourceStrings2.GetString(-923354968), bufferViewIndex, context.Root.LogicalBufferViews);
	}

	internal void ValidateBufferView(ValidationContext context, int count)
	{
		context = context.GetContext(this);
		BufferView bufferView = context.Root.LogicalBufferViews[bufferViewIndex];
		BufferView.ValidateAccessor(context, bufferView, byteOffset.GetValueOrDefault(), new AttributeFormat(DimensionType.SCALAR, FloatChecker.ToEncoding(componentType)), count);
	}
}
