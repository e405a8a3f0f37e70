/*
 * Abstract image source whose subclasses fill PixelData, AlphaData and Palette and supply the
 * size, bit depth, image creation and format flags.
 */
using System.Drawing;

internal abstract class PixelSource
{
	protected byte[] PixelData;

	protected byte[] AlphaData;

	protected Color[] Palette;

	internal abstract Image CreateImage();

	internal abstract int GetWidth();

	internal abstract int GetHeight();

	[Toggle(true)]
	internal abstract int BitDepth
	{
		get;
	}

	internal abstract StorageKind CreateDescriptor();

	internal abstract bool HasTransparency();

	internal abstract bool IsPaletted();

	internal byte[] GetPixelData()
	{
		// Returns the stored array itself, so any change a caller makes affects this source.
		return this.PixelData;
	}

	internal byte[] GetAlphaData()
	{
		return this.AlphaData;
	}

	internal Color[] GetPalette()
	{
		return this.Palette;
	}

	internal virtual void Reset()
	{
	}

	internal void SetBackground(Color a)
	{
	}
}
