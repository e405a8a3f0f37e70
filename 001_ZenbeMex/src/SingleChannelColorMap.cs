/*
 * Single-channel color map: ToVector4 copies the first value into all four vector components and
 * ignores any other values.
 */
using System.Numerics;

internal sealed class SingleChannelColorMap : ColorMapBase
{
	internal SingleChannelColorMap(int ordinal) : this(ordinal, (CollectionProvider)null)
	{
	}

	internal SingleChannelColorMap(int ordinal, CollectionProvider pixelsManager) : base(ColorMapConfig.SingleChannel, ordinal, pixelsManager)
	{
	}

	internal override Vector4 ToVector4(SpanView<float> value)
	{
		return new Vector4(value[0]);
	}
}
