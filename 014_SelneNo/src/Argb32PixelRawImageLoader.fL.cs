/// <summary>
/// Serves pixels of a PSD layer group for a requested rectangle, either as ARGB32 pixels or as raw
/// data. Both paths shift the rectangle into image coordinates, build a PixelLoadSession over the
/// group's child layers with progress counted per layer, dispatch the group's layer data, then let
/// RectangleTiler walk the region. Only the ARGB path locks the container image's sync root and
/// frees text-layer preview images afterwards. The raw path instead stores the settings it is
/// given, so RawDataSettings reports them.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class RasterImageLoader4 : SelneNo.IRasterImageArgb32PixelLoader, SelneNo.IRasterImageRawDataLoader
{
	[Serialized]
	private PsdLayerGroup layerGroup;

	[Serialized]
	private SelneNo.RawDataSettings rawDataSettings = new SelneNo.RawDataSettings();

	[DefaultConstructor]
	private protected RasterImageLoader4()
	{
	}

	public RasterImageLoader4(PsdLayerGroup group)
	{
		layerGroup = group;
	}

	public bool IsRawDataAvailable
	{
		get
		{
			if (layerGroup.GetImageSource() != null)
			{
				// Raw data is offered only when an image source exists and reports CMYK color
				// mode; any other mode or a missing source gives false.
				return layerGroup.GetImageSource().GetColorMode() == SelneNo.FileFormats.Psd.ColorModes.Cmyk;
			}
			return false;
		}
	}

	public SelneNo.RawDataSettings RawDataSettings => rawDataSettings;

	public void LoadPartialArgb32Pixels(SelneNo.Rectangle rectangle, SelneNo.IPartialArgb32PixelLoader pixelLoader)
	{
		rectangle.Location = ToImagePoint(rectangle.Location);
		PsdImage2 image = (PsdImage2)layerGroup.Container;
		lock (image.GetSyncRoot())
		{
			PsdLayer[] layers = layerGroup.GetChildren();
			try
			{
				IProgressSource progressSource = image;
				IProgressSource2 progress = ProgressHandlerWrapper.Create(layers.Length, progressSource.ProgressEventHandler);
				using ImageLoaders.PixelLoadSession session = new ImageLoaders.PixelLoadSession(layers, rectangle, layerGroup.GetImageSource(), pixelLoader, progress);
				session.Dispatch(layerGroup.GetLayerData(), layerGroup.LoadContext);
				RectangleTiler.ProcessRegion(rectangle, session, null);
			}
			finally
			{
				// Runs whether or not the load threw: every text layer's preview image is disposed
				// and set to null while the lock is still held.
				PsdLayer[] layersToClean = layers;
				foreach (PsdLayer layer in layersToClean)
				{
					if (layer is TextLayer textLayer && textLayer.PreviewImage != null)
					{
						textLayer.PreviewImage.Dispose();
						textLayer.PreviewImage = null;
					}
				}
			}
		}
	}

	public void LoadRawData(SelneNo.Rectangle rectangle, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader rawDataLoader)
	{
		rectangle.Location = ToImagePoint(rectangle.Location);
		PsdImage2 image = (PsdImage2)layerGroup.Container;
		rawDataSettings = settings;
		IProgressSource progressSource = image;
		IProgressSource2 progress = ProgressHandlerWrapper.Create(layerGroup.GetChildren().Length, progressSource.ProgressEventHandler);
		using ImageLoaders.PixelLoadSession session = new ImageLoaders.PixelLoadSession(layerGroup.GetChildren(), rectangle, layerGroup.GetImageSource(), rawDataLoader, settings, image.GetSecondaryStreamSource(), image.GetPrimaryStreamSource(), progress);
		session.Dispatch(layerGroup.GetLayerData(), layerGroup.LoadContext);
		RectangleTiler.ProcessRegion(rectangle, session, null);
	}

	private SelneNo.Point ToImagePoint(SelneNo.Point point)
	{
		SelneNo.Rectangle bounds = layerGroup.GetBounds9();
		// Negative bounds origins clamp to zero, so a group at (-5, 12) shifts point (3, 4) to (3,
		// 16).
		int offsetX = ((bounds.X >= 0) ? bounds.X : 0);
		int offsetY = ((bounds.Y >= 0) ? bounds.Y : 0);
		return new SelneNo.Point(point.X + offsetX, point.Y + offsetY);
	}
}
