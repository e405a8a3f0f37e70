/*
 * Styled element holding sampling data: X and Y value arrays, a scale, an X/Y offset and a flag
 * byte, each with a plain getter and setter. Its kind byte is the character code of '^'.
 */
using System;

internal sealed class SamplingSettings : StyledElement
{
	private float[] xValues;

	private float[] yValues;

	private float scale;

	private float offsetX;

	private float offsetY;

	private byte flags;

	internal float[] GetXValues()
	{
		return xValues;
	}

	internal void SetXValues(float[] value)
	{
		xValues = value;
	}

	internal float[] GetYValues()
	{
		return yValues;
	}

	internal void SetYValues(float[] value)
	{
		yValues = value;
	}

	internal float GetScale()
	{
		return scale;
	}

	internal void SetScale(float value)
	{
		scale = value;
	}

	internal float GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(float value)
	{
		offsetX = value;
	}

	internal float GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(float value)
	{
		offsetY = value;
	}

	internal byte GetFlags()
	{
		return flags;
	}

	internal void SetFlags(byte value)
	{
		flags = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		// Convert.ToByte on a char returns its code, 94 for '^'.
		return Convert.ToByte('^');
	}
}
