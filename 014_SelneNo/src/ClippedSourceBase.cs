/*
 * Base for raster sources limited to a rectangle of an image. Construction and release both pass
 * the instance to the shared script engine's SourceGone, and a static helper supplies a palette
 * where raw settings need one.
 */
using SelneNo;

internal abstract class ClippedSourceBase : BoundedRasterSource
{
	protected ClippedSourceBase(RasterImage image, Rectangle bounds)
		: base(image, bounds)
	{
		InvokeManagedDebugTasksIfAllocationDebugInfoCollecting();
	}

	/// <summary>
	/// A null settings object counts as 32 bits per pixel, so nothing is dereferenced or changed.
	/// Settings of 8 bits or fewer that have no palette get a monochrome one.
	/// </summary>
	protected static void EnsureColorPalette(RawDataSettings rawDataSettings)
	{
		int num = ((rawDataSettings != null) ? rawDataSettings.PixelDataFormat.BitsPerPixel : 32);
		if (num <= 8 && rawDataSettings.ColorPalette == null)
		{
			rawDataSettings.ColorPalette = ColorPaletteHelper.CreateMonochrome();
		}
	}

	protected override void ReleaseManagedResources()
	{
		object[] array = new object[1] { this };
		ScriptResourceLoader.GetSharedEngine().SourceGone(ScriptResourceLoader.GetResourceStream(), string.Empty, array);
	}

	private void InvokeManagedDebugTasksIfAllocationDebugInfoCollecting()
	{
		object[] array = new object[1] { this };
		ScriptResourceLoader.GetSharedEngine().SourceGone(ScriptResourceLoader.GetResourceStream(), string.Empty, array);
	}
}
