/*
 * Exposes a ShapeStyle as a gradient stop, forwarding the color and the two positions to it and
 * range-checking both positions on set.
 */
using System;
using SelneNo;

[Tag]
internal sealed class GradientStopSettings : IGradientStop
{
	private readonly ShapeStyle colorStop;

	/// <summary>
	/// A new stop starts with its median at 50, the middle of its 0 to 100 range.
	/// </summary>
	public GradientStopSettings()
	{
		colorStop = new ShapeStyle();
		colorStop.MedianPointLocation = 50;
	}

	public GradientStopSettings(Color color, int location, int medianLocation)
		: this()
	{
		Color = color;
		Location = location;
		MedianPointLocation = medianLocation;
	}

	/// <summary>
	/// Wraps the given style as it is, without the range checks the setters apply.
	/// </summary>
	internal GradientStopSettings(ShapeStyle colorStop)
	{
		this.colorStop = colorStop;
	}

	public Color Color
	{
		get
		{
			return colorStop.Color;
		}
		set
		{
			colorStop.Color = value;
		}
	}

	public int Location
	{
		get
		{
			return colorStop.Location;
		}
		set
		{
			// Location must lie in 0 to 4096 inclusive; any other value throws and leaves the
			// style unchanged.
			if (value < 0 || value > 4096)
			{
				throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312976299), StringDecoder.DecodeString(312976318));
			}
			colorStop.Location = value;
		}
	}

	public int MedianPointLocation
	{
		get
		{
			return colorStop.MedianPointLocation;
		}
		set
		{
			if (value < 0 || value > 100)
			{
				throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312976236), StringDecoder.DecodeString(312976227));
			}
			colorStop.MedianPointLocation = value;
		}
	}
}
