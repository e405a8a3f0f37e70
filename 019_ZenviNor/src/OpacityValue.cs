/*
 * Represents an opacity parameter that takes exactly one double argument between 0 and 1. The
 * value is turned into an opaque grey colour, and GetBody wraps that colour in a new solid fill on
 * each call. SetEntries is the only place that changes the stored value. Until it succeeds,
 * opacity is 0, so the colour is black.
 */
using System;

internal sealed class OpacityValue : IDocumentPart
{
	private double opacity;

	[System.Runtime.CompilerServices.SpecialName]
	public ArgbColor3 GetColor()
	{
		int alpha = 255;
		// Alpha stays at 255, and red, green and blue all get 255 × opacity rounded half to even.
		// For example, 0.5 gives 127.5, which rounds to 128.
		int red = (int)Math.Round(255.0 * opacity, 0, MidpointRounding.ToEven);
		ArgbColor3 result = new ArgbColor3(alpha, red, (int)Math.Round(255.0 * opacity, 0, MidpointRounding.ToEven), (int)Math.Round(255.0 * opacity, 0, MidpointRounding.ToEven));
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Brush3 GetBody()
	{
		return new SolidFill(GetColor());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		return ResourceStrings2.GetString(-923446087);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetArgumentCount()
	{
		return 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TypedValue[] GetItems()
	{
		return Array.Empty<TypedValue>();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public TypedValue[] GetArguments()
	{
		TypedValue[] arr = new TypedValue[1];
		arr[0] = new DoubleValue(opacity);
		return arr;
	}

	/// <summary>
	/// Checks run in this order: null throws ArgumentNullException, a count other than one throws
	/// ArgumentOutOfRangeException, a non-numeric value throws Exception, and a value outside 0–1
	/// throws ArgumentOutOfRangeException. On any failure the stored opacity is left as it was.
	/// </summary>
	public void SetEntries(params TypedValue[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923446136));
		}
		if (value.Length != GetArgumentCount())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923446115));
		}
		double num;
		if (TypedValue.TryGetDouble(value[0], out num))
		{
			if (num < 0.0 || num > 1.0)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923446186));
			}
			opacity = num;
		}
		else
		{
			throw new Exception(ResourceStrings2.GetString(-923446174));
		}
	}
}
