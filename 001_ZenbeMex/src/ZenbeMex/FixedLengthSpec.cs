/*
 * ColorMapBase using the cbwv configuration; ToVector4 copies the first float into all four vector
 * components.
 */
using System.Numerics;

namespace ZenbeMex;

internal sealed class FixedLengthSpec : ColorMapBase
{
	internal FixedLengthSpec(int count, CollectionProvider provider)
		: base(ColorMapConfig.cbwv, count, provider)
	{
	}

	internal override Vector4 ToVector4(SpanView<float> values)
	{
		return new Vector4(values[0]);
	}
}
