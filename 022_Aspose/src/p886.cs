internal sealed partial class PixelBlender
  {
   public PixelBlender() { }
/// <summary>
/// Blends a source pixel with a back pixel whose alpha is scaled by opacity, moving each channel
/// toward the back color by backAlpha / 255; source red 200 and back red 100 with back alpha 255
/// and opacity 0.5 give backAlpha 127, weight 0.498 and red 150.
/// </summary>
internal static int AlphaBlend(int sourceColor, int backColor, float opacity)
{
byte sourceAlpha = (byte)(sourceColor >> 24);
// A fully transparent source returns the back color unchanged, alpha included.
if (sourceAlpha == 0) return backColor;
byte backAlpha = (byte)((backColor >> 24 & 0xff) * opacity);
// Zero back alpha after opacity returns the source as is.
if (backAlpha == 0) return sourceColor;
// The result takes the larger of the two alphas instead of compositing them.
byte alpha = System.Math.Max(sourceAlpha, backAlpha);
byte spRed = (byte)(sourceColor >> 16);
byte spGreen = (byte)(sourceColor >> 8);
byte spBlue = (byte)sourceColor;
byte bkRed = (byte)(backColor >> 16);
byte bkGreen = (byte)(backColor >> 8);
byte bkBlue = (byte)backColor;
float precise_opacity = backAlpha / 255.0f;
byte red = (byte)(spRed * (1 - precise_opacity) + bkRed * precise_opacity);
byte green = (byte)(spGreen * (1 - precise_opacity) + bkGreen * precise_opacity);
byte blue = (byte)(spBlue * (1 - precise_opacity) + bkBlue * precise_opacity);
int color = (alpha << 24) | (red << 16) | (green << 8) | (blue);
return color;
}
internal sealed partial class PsdImageLoader : Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader
    { 
	    private readonly Aspose.PSD.FileFormats.Psd.PsdImage image;
	    private LayerIndexMap layerIndexMap;
	    /// <summary>
	    /// Starts as default settings and is replaced on each LoadRawData call.
	    /// </summary>
	    private Aspose.PSD.RawDataSettings rawDataSettings = new Aspose.PSD.RawDataSettings();
        public PsdImageLoader(Aspose.PSD.FileFormats.Psd.PsdImage image)
        {
            this.image = image;
        }
        /// <summary>
        /// Raw data is offered only when the color mode from avmc is Cmyk.
        /// </summary>
        public bool IsRawDataAvailable { get { return image.avmc().ColorMode() == Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk; } }
        public Aspose.PSD.RawDataSettings RawDataSettings{get{return rawDataSettings;}}
        public void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader partialArgb32PixelLoader)
            {
                // Loads on the same image are serialized on the object returned by avmd.
                lock (image.avmd())
                { 
                var layers = image.Layers;
                // When sbf returns a value, only its selected layers are rendered, and its bounds
                // replace the requested rectangle unless they are empty.
                if (sbf()!=null)
                { 
                layers=LayerIndexMap.SelectLayers(layers, sbf().GetIndices());
                rectangle = sbf().GetBounds().IsEmpty ? rectangle : sbf().GetBounds();
                }
                var progressEventHandler = ProgressFactory.itm(layers.Length, image.avma().asha());
                var imageColorProfile = this.image.avmc();
                using (var loadStrategy = new LayerRenderTask(
                layers,
                rectangle,
                imageColorProfile,
                partialArgb32PixelLoader,
                progressEventHandler,
                this.image.avlz()))
                {
                    // scg is called with ardt's result before gry runs the pipeline, and the using
                    // block disposes the task after gry returns.
                    loadStrategy.scg(ardt());
                    PixelPipeline.gry(rectangle, loadStrategy, null);
                }
                }
            }
        public void LoadRawData(Aspose.PSD.Rectangle rectangle, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader partialLoader)
        {
            // The settings are stored first, so RawDataSettings reflects the latest call even when
            // the work is handed off.
            var rawLoader = this.image.anrk(this.image.avma().asha());
            rawDataSettings = settings;
            var layers = this.image.Layers;
            // A loader from anrk takes over the whole request; otherwise the layers are rendered
            // here with both color profile streams.
            if (rawLoader != null)
            {
                rawLoader.LoadRawData(rectangle, settings, partialLoader);
                return;
            }
            var imageColorProfile = this.image.avmc();
            var progressEventHandler = ProgressFactory.itm(layers.Length, this.image.avma().asha());
            using (var loadStrategy = new LayerRenderTask(
                layers,
                rectangle,
                imageColorProfile,
                partialLoader,
                settings,
                this.image.CmykColorProfile,
                this.image.RgbColorProfile,
                progressEventHandler,
                this.image.avlz()))
            { 
                loadStrategy.scg(ardt());
                PixelPipeline.gry(rectangle, loadStrategy, null);
            }
        }
    }
    internal sealed partial class LayerProcessor : Aspose.PSD.DisposableObject, Aspose.PSD.IPartialArgb32PixelLoader
		{
			private readonly Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers;
			private readonly Aspose.PSD.Size size;
			private readonly Aspose.PSD.IPartialArgb32PixelLoader partialLoader;
			private readonly Argb32LoaderAdapter argbAdapter;
			private readonly Aspose.PSD.Sources.StreamSource cmykProfileStream;
			private readonly Aspose.PSD.Sources.StreamSource rgbProfileStream;
			private readonly Aspose.PSD.RawDataSettings rawDataSettings;
			private readonly Aspose.PSD.RasterImage targetImage;
			private readonly Aspose.PSD.RasterImage raster;
			private readonly ProgressReporter progress;
			/// <summary>
			/// Created on the first raw-mode Process call.
			/// </summary>
			private LayerBlendLoader blendLoader;
			private readonly Aspose.PSD.IPartialRawDataLoader rawLoader;
			private PsdHeader2 header;
			private object state;
		/// <summary>
		/// ARGB mode: the raster spans from the origin to the rectangle's right and bottom so an
		/// offset rectangle fits, and argbAdapter forwards rendered pixels to the caller's loader.
		/// </summary>
		public LayerProcessor(Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers, Aspose.PSD.Rectangle rectangle, PsdHeader2 imageColorProfile, Aspose.PSD.IPartialArgb32PixelLoader partialArgb32PixelLoader, ProgressReporter progressEventHandler)
		{
			this.layers = layers;
			this.size = rectangle.Size;
			rectangle = new Aspose.PSD.Rectangle(0,0,rectangle.Right,rectangle.Bottom);
			header = imageColorProfile;
			this.raster = new ArgbRaster(rectangle);
			this.targetImage = this.raster;
			this.partialLoader = partialArgb32PixelLoader;
			this.progress = progressEventHandler;
			this.argbAdapter = new Argb32LoaderAdapter(this.targetImage, this.partialLoader);
		}
		/// <summary>
		/// Raw mode: argbAdapter stays null, which Process uses to pick the raw path, and the
		/// raster uses the rectangle unchanged.
		/// </summary>
		public LayerProcessor(Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers, Aspose.PSD.Rectangle rectangle, PsdHeader2 imageColorProfile, Aspose.PSD.IPartialRawDataLoader partialRawDataLoader, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.Sources.StreamSource cmykColorProfileStream, Aspose.PSD.Sources.StreamSource rgbColorProfileStream, ProgressReporter progressEventHandler)
		{
			this.layers = layers;
			header = imageColorProfile;
			this.size = rectangle.Size;
			this.rawDataSettings = rawDataSettings;
			this.rawLoader = partialRawDataLoader;
			this.cmykProfileStream = cmykColorProfileStream;
			this.rgbProfileStream = rgbColorProfileStream;
			this.progress = progressEventHandler;
			this.raster = new ArgbRaster(rectangle);
			this.targetImage = this.raster;
		}
		public void Process(Aspose.PSD.Rectangle rectangle, int[] argb32PixelData, Aspose.PSD.Point destPoint, Aspose.PSD.Point sourcePoint)
		{
            Aspose.PSD.Rectangle rect=rectangle;
			// Incoming pixels are saved into the raster before any layer is processed.
			this.raster.SaveArgb32Pixels(rect, argb32PixelData);
			Aspose.PSD.PixelDataFormat pixelDataFormat = null;
			if (this.rawDataSettings != null)
			{
				pixelDataFormat = this.rawDataSettings.PixelDataFormat;
			}
			 
			// In raw mode the blend loader is created once, on the first call, from the first
			// layer and its channel information.
			if (this.rawLoader != null && this.blendLoader == null)
			{
                this.blendLoader = new LayerBlendLoader(rect);
                var r = 0;
				var mainLayer =layers[r];
                this.blendLoader.SetLayer(mainLayer);
                this.blendLoader.ChannelInfos(mainLayer.ChannelInformation);
            }
            // Raw mode reserves two extra progress steps for the conversion events raised after
            // the loop.
            if(this.argbAdapter == null)
                ProgressHelper.TryExtendMaximum(progress, 2);
            for (var i = 0; i < layers.Length; i++)
			{
                var layer = layers[i];
                var layerTree = sbu(layer, rect);
                var divider = layer as Aspose.PSD.FileFormats.Psd.Layers.SectionDividerLayer;
				if (divider != null)
				{
					var relatedLayerGroup = divider.GetRelatedLayerGroup();
					ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
					// The group's index lies past the divider and all member layers: a divider at
					// 2 with a 3-layer group gives 2 + 3 + 1 = 6.
					int lGroupIndex = i + relatedLayerGroup.Layers.Length + 1;
					bool isRendered = ardw(lGroupIndex);
					bool isPassThruBlendMode = relatedLayerGroup.BlendModeKey == Aspose.PSD.FileFormats.Core.Blending.BlendMode.PassThrough;
					// For a pass-through group where ardw is false, continue moves to the next
					// layer, so the members are handled one by one.
					if (isPassThruBlendMode && !isRendered)
						continue;

					// Both branches move i onto or past the group's index, so the loop does not
					// visit the members again.
					if (isRendered)
					{
						int primaryEndIndex;
                        sbu(i, this.targetImage, out primaryEndIndex);
						i = lGroupIndex + primaryEndIndex;
					}
					else
					{
						sbu(relatedLayerGroup,this.targetImage,rect);
						i = lGroupIndex;
					}
				}
				else if (ardv(layer))
				{
                    // A layer inside a container is sized by the container, otherwise by the
                    // requested size.
                    var layerSize = layer.Container != null ? layer.Container.Size : size;
                    sbu(layer, layerSize);
                    var alreadyRendered = ardw(i);
					if (alreadyRendered)
					{
                        int primaryEndIndex;
                        this.sbu (i, this.targetImage, out primaryEndIndex);
                        i += primaryEndIndex;
                    }
					else
					{
                        this.sbu (i, layerTree, this.targetImage,rect,destPoint,sourcePoint);
                    }
				}
				else if (ardw(i))
				{
                    // For other layers, sbu(i) returns how many further indices to skip.
                    i += this.sbu (i);
                }
                ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            }
            if (pixelDataFormat == null && this.rawDataSettings != null)
				pixelDataFormat = this.rawDataSettings.PixelDataFormat ;
			// ARGB mode ends here by handing the region to the adapter, and only raw mode runs the
			// rest.
			if(this.argbAdapter != null)
            {
                this.argbAdapter.SetRegion(rect);
                return;
            }
            var rl=blendLoader;
            if(rl == null) 
                throw new System.ArgumentNullException("Source is not set.");
            if (this.rawLoader == null) 
                throw new System.ArgumentNullException("Data loader is not set.");
            var sourceData = rl.GetBuffer();

			if (rawDataSettings != null)
			{
				// Line size is channels times width, so 4 channels over 100 pixels gives 400.
				rawDataSettings.LineSize = this.rawDataSettings.PixelDataFormat.ChannelsCount * rect.Width;
			}
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            // Converts the blended buffer from Cmyka to the requested format through ref, between
            // two progress events, before the caller's loader gets it.
            this.sbu(rect, Aspose.PSD.PixelDataFormat.Cmyka, pixelDataFormat, ref sourceData);
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
			this.rawLoader.Process(rect, sourceData, destPoint, sourcePoint);
        }

		protected override void ReleaseManagedResources()
		{
			// targetImage and raster are the same object, so the Disposed check keeps it from
			// being disposed twice.
			if (this.targetImage != null && !this.targetImage.Disposed)
			{
				this.targetImage.Dispose();
			}
			if (this.raster != null && !this.raster.Disposed)
			{
				this.raster.Dispose();
			}
			base.ReleaseManagedResources();
		}
	}
    internal sealed partial class LayerRenderTask : Aspose.PSD.DisposableObject, IRegionSetter
	{
		private readonly Aspose.PSD.IPartialArgb32PixelLoader argbLoader;
		private readonly Aspose.PSD.IPartialRawDataLoader rawLoader;
		private readonly Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers;
		private readonly Aspose.PSD.Rectangle area;
		private readonly Aspose.PSD.RawDataSettings rawDataSettings;
		private readonly Aspose.PSD.Sources.StreamSource cmykProfileStream;
		private readonly Aspose.PSD.Sources.StreamSource rgbProfileStream;
		private readonly ProgressReporter progress;
		private LayerProcessor processor;
		private PsdHeader2 header;
		private Aspose.PSD.FileFormats.Psd.Core.RawColor.RawColor rgbColorProfile;

		/// <summary>
		/// ARGB constructor; scg runs only after every field this mode uses has been set.
		/// </summary>
		public LayerRenderTask(Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers, Aspose.PSD.Rectangle rectangle, PsdHeader2 imageColorProfile, Aspose.PSD.IPartialArgb32PixelLoader partialArgb32PixelLoader, ProgressReporter progressEventHandler, Aspose.PSD.FileFormats.Psd.Core.RawColor.RawColor rgbColorProfile)
		{
			this.area = rectangle;
			this.argbLoader = partialArgb32PixelLoader;
			this.progress = progressEventHandler;
			this.layers = layers;
			this.header = imageColorProfile;
			this.rgbColorProfile = rgbColorProfile;
			this.scg();
		}
        /// <summary>
        /// Raw constructor: also keeps the settings and the CMYK and RGB profile streams for raw
        /// output.
        /// </summary>
        public LayerRenderTask(Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers, Aspose.PSD.Rectangle rectangle, PsdHeader2 imageColorProfile, Aspose.PSD.IPartialRawDataLoader partialRawDataLoader, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.Sources.StreamSource cmykColorProfileStream, Aspose.PSD.Sources.StreamSource rgbColorProfileStream, ProgressReporter progressEventHandler, Aspose.PSD.FileFormats.Psd.Core.RawColor.RawColor rgbColorProfile)
		{
			this.area = rectangle;
			this.rawLoader = partialRawDataLoader;
			this.rawDataSettings = rawDataSettings;
			this.layers = layers;
			this.cmykProfileStream = cmykColorProfileStream;
			this.rgbProfileStream = rgbColorProfileStream;
			this.progress = progressEventHandler;
			this.header = imageColorProfile;
			this.rgbColorProfile = rgbColorProfile;
			this.scg();
		}

        protected override void ReleaseManagedResources()
		{
			// Disposes the processor only when one exists and is not already disposed.
			if (processor != null && !processor.Disposed)
			{
				processor.Dispose();
			}
			base.ReleaseManagedResources();
		}
	  
	}
}
