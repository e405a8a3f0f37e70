/*
 * Holds a pixel array with its size, an optional Quadrilateral palette and an enabled flag, and
 * checks on construction and on replacement that the array length equals width times height.
 */
using SelneNo;

[Tag]
internal sealed partial class RasterBuffer
{
	private readonly int[] pixels;

	private readonly Size size;

	private Quadrilateral palette;

	private bool enabled = true;

	public RasterBuffer(int[] pixels, Size size)
	{
		// For example, a 4 by 3 size needs exactly 12 entries.
		if (pixels == null || size.Width * size.Height != pixels.Length)
		{
			throw new ResourceException2(StringDecoder.DecodeString(312869597));
		}
		this.pixels = pixels;
		this.size = size;
	}

	public RasterBuffer(int[] pixels, Size size, Quadrilateral palette)
		: this(pixels, size)
	{
		this.palette = palette;
	}

	public Quadrilateral GetPalette()
	{
		return palette;
	}

	public void SetPalette(Quadrilateral value)
	{
		if (value.IsValid())
		{
			throw new ResourceException2(StringDecoder.DecodeString(312869524));
		}
		palette = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	internal void SetPixels(int[] pixels, Size size)
	{
		if (pixels == null || size.Width * size.Height != pixels.Length)
		{
			throw new ResourceException2(StringDecoder.DecodeString(312869467));
		}
		// The new array and size are passed, together with the current ones, to the four-argument
		// overload.
		SetPixels(pixels, size, this.pixels, this.size);
	}
}
