/*
 * Three-component converter whose names come from StringTable lookups. It turns byte channels into
 * unit floats.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class RgbColorSpace : ColorConverterBase
{
	[SpecialName]
	internal override string GetColorSpaceName()
	{
		return StringTable.cgza(1247090717);
	}

	[SpecialName]
	internal override string GetDecodeName()
	{
		return StringTable.cgza(1247090700);
	}

	[SpecialName]
	internal override string GetFilterName()
	{
		return StringTable.cgza(1247092731);
	}

	internal override float[] ToRgbFloats(ColorValue color)
	{
		// Each 0–255 channel is divided by 255, so 51 becomes 0.2 and 255 becomes 1.
		return new float[3]
		{
			(float)color.azgz() / 255f,
			(float)color.azha() / 255f,
			(float)color.azhb() / 255f
		};
	}

	[SpecialName]
	internal override int GetComponentCount()
	{
		return 3;
	}
}
