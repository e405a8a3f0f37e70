/*
 * Acts as a partial raw data loader that holds a raster image, its raw data settings and a loader
 * for all scan lines, and hands each of its actions to a shared host object. Construction, Process
 * and the release of managed resources each pack this instance and their arguments into an object
 * array, then pass it with the host's resource stream to the host's Invoke. Only the settings are
 * checked for null.
 */
using System;
using Aspose.PSD;

internal sealed class RasterLoadProxy : DisposableObject, IPartialRawDataLoader
{
	public RasterLoadProxy(RasterImage image, RawDataSettings rawDataSettings, IPartialRawDataLoader allScanLinesLoader)
	{
		if (rawDataSettings == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109675123));
		}
		this.allScanLinesLoader = allScanLinesLoader;
		this.image = image;
		this.rawDataSettings = rawDataSettings;
		this.Initialize();
	}

	public void Process(Rectangle scanArea, byte[] scanLines, Point srcPoint, Point destPoint)
	{
		object[] array = new object[5];
		array[0] = this;
		array[1] = scanArea;
		array[2] = scanLines;
		array[3] = srcPoint;
		array[4] = destPoint;
		EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", array);
	}

	/// <summary>
	/// The load options are ignored, and this overload forwards to the four-argument Process.
	/// </summary>
	public void Process(Rectangle scanArea, byte[] scanLines, Point srcPoint, Point destPoint, LoadOptions loadOptions)
	{
		this.Process(scanArea, scanLines, srcPoint, destPoint);
	}

	protected override void ReleaseManagedResources()
	{
		object[] array = new object[1];
		array[0] = this;
		EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", array);
	}

	private void Initialize()
	{
		object[] array = new object[1];
		array[0] = this;
		EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", array);
	}

	private readonly IPartialRawDataLoader allScanLinesLoader;

	private readonly RasterImage image;

	private readonly RawDataSettings rawDataSettings;
}
