/// <summary>
/// Writes PSD or PSB output for a PsdImage source. ExportImage either copies the source's own
/// stream byte for byte or rebuilds the file in section order: header, the dvl section, image
/// resources, layer section, then the compression marker and merged pixel data fed through
/// PartialRasterLoader. A second path builds a fresh layered PsdImage instead: PrepareExport
/// creates it at the export size, each SaveRaster call fills the image or one layer, and
/// FinishExport saves and disposes it. These three share multiPageImage, isFirstLayer, outputStream
/// and saveOptions, so PrepareExport must run first and FinishExport last.
/// </summary>
internal sealed class PsdExporter : ImageSaverBase2
{
  /// <summary>
  /// True from PrepareExport until the first SaveRaster, which reuses layer 0 instead of adding a
  /// layer; every later call adds one.
  /// </summary>
  private bool isFirstLayer;

  /// <summary>
  /// Stream captured by PrepareExport, into which FinishExport saves multiPageImage.
  /// </summary>
  private System.IO.Stream outputStream;

  /// <summary>
  /// The image assembled between PrepareExport and FinishExport; FinishExport disposes it and sets
  /// it to null.
  /// </summary>
  private Aspose.PSD.FileFormats.Psd.PsdImage multiPageImage;

  /// <summary>
  /// Set only for PsdOptions whose PsdVersion is Psb; when null, FinishExport uses the Save
  /// overload without options.
  /// </summary>
  private Aspose.PSD.ImageOptionsBase saveOptions;

  /// <summary>
  /// Built once in the constructor and written as the XMP creator tool whenever UpdateMetadata is
  /// on.
  /// </summary>
  private string creatorTool;

  public PsdExporter()
  {
    creatorTool = BuildCreatorTool();
  }

  protected override bool SupportsMultiPage
  {
    get
    {
      return false;
    }
  }

  protected override string FormatName
  {
    get
    {
      return StringTable.DecodeString(2109629679);
    }
  }

  /// <summary>
  /// Accepts only PsdImage sources, and only when there are no multi-page options or their mode is
  /// AllPages.
  /// </summary>
  protected override bool CanExport(Aspose.PSD.Image source, Aspose.PSD.ImageOptionsBase initOptions)
  {
    return source is Aspose.PSD.FileFormats.Psd.PsdImage && (initOptions.MultiPageOptions == null || initOptions.MultiPageOptions != null && initOptions.MultiPageOptions.Mode == Aspose.PSD.ImageOptions.MultiPageMode.AllPages);
  }

  /// <summary>
  /// Never reports cancellation.
  /// </summary>
  protected override bool IsCancelled()
  {
    return false;
  }

  /// <summary>
  /// Builds a PsdOptions from the caller's options, then writes under the source stream's sync root
  /// and the output container's sync root, taken in that order. The header size comes from
  /// exportBounds, so a smaller rectangle crops the output. Merged pixels are loaded only for the
  /// part of exportBounds that overlaps the image.
  /// </summary>
  protected override void ExportImage(Aspose.PSD.Image sourceImage, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle exportBounds)
  {
    ExportScopeFactory.adox(1324547);
    // Any options other than PsdOptions, including null, throw ArgumentException.
    Aspose.PSD.ImageOptions.PsdOptions selectedOptions1 = options as Aspose.PSD.ImageOptions.PsdOptions;
    if (selectedOptions1 == null)
      throw new System.ArgumentException(StringTable.DecodeString(2109629461), StringTable.DecodeString(2109629495));

    // Every later assignment targets psdOptions, a new PsdOptions constructed from
    // selectedOptions1, rather than the caller's object.
    Aspose.PSD.ImageOptions.PsdOptions psdOptions = new Aspose.PSD.ImageOptions.PsdOptions(selectedOptions1);
    // Without explicit resources, the source image's own resource blocks are written.
    if (psdOptions.Resources == null)
      psdOptions.Resources = (sourceImage as Aspose.PSD.FileFormats.Psd.PsdImage).ImageResources;
    // BackgroundContents are handed to the source image through anrk before anything is written.
    if (sourceImage is Aspose.PSD.FileFormats.Psd.PsdImage && psdOptions.BackgroundContents != null)
      (sourceImage as Aspose.PSD.FileFormats.Psd.PsdImage).anrk(psdOptions.BackgroundContents);
    Aspose.PSD.FileFormats.Psd.PsdImage psdImage = sourceImage as Aspose.PSD.FileFormats.Psd.PsdImage;
    // Unless aoci() is true, the output keeps the source's color mode, channel count and palette.
    if (!psdOptions.aoci() && psdImage != null)
    {
      psdOptions.ColorMode = psdImage.ColorMode;
      psdOptions.ChannelsCount = (short) psdImage.ChannelsCount;
      psdOptions.Palette = psdImage.Palette;
    }
    // Resolution settings become a ResolutionInfoResource whose horizontal and vertical DPI are
    // stored as FixedPointDecimal values and merged into the resources through anrk.
    if (psdOptions.ResolutionSettings != null)
    {
      Aspose.PSD.FileFormats.Psd.Resources.ResolutionInfoResource setting = new Aspose.PSD.FileFormats.Psd.Resources.ResolutionInfoResource();
      setting.HDpi = new Aspose.PSD.FileFormats.Psd.Resources.FixedPointDecimal(psdOptions.ResolutionSettings.HorizontalResolution);
      setting.VDpi = new Aspose.PSD.FileFormats.Psd.Resources.FixedPointDecimal(psdOptions.ResolutionSettings.VerticalResolution);
      psdOptions.Resources = Aspose.PSD.FileFormats.Psd.PsdImage.anrk(psdOptions.Resources, (Aspose.PSD.FileFormats.Psd.ResourceBlock) setting, true);
    }
    Aspose.PSD.IColorPalette initColorPalette = psdOptions.Palette;
    // Indexed and Duotone output need a palette, so a missing one throws ArgumentException here,
    // before any bytes reach the stream.
    if (initColorPalette == null && (psdOptions.ColorMode == Aspose.PSD.FileFormats.Psd.ColorModes.Indexed || psdOptions.ColorMode == Aspose.PSD.FileFormats.Psd.ColorModes.Duotone))
      throw new System.ArgumentException(StringTable.DecodeString(2109629474));
    // An empty rectangle means the whole source image.
    if (exportBounds.IsEmpty)
      exportBounds = sourceImage.Bounds;
    // Without a source data stream, a freshly created object is locked, which no other code can
    // hold.
    object syncRoot = sourceImage.DataStreamContainer != null ? sourceImage.DataStreamContainer.SyncRoot : new object();
    // A source that is not a RasterImage fails this cast with InvalidCastException.
    Aspose.PSD.RasterImage rasterImage = (Aspose.PSD.RasterImage) sourceImage;
    lock (syncRoot)
    {
      using (Aspose.PSD.StreamContainer streamContainer = new Aspose.PSD.StreamContainer(stream))
      {
        lock (streamContainer.SyncRoot)
        {
          // When avmc().ExtraInfo.heq() holds and the source has a data stream, its bytes are
          // copied unchanged from position 0, so no header, resource or layer data is regenerated
          // from the options.
          if (psdImage != null && psdImage.avmc().ExtraInfo.heq() && sourceImage.DataStreamContainer != null)
          {
            sourceImage.DataStreamContainer.Position = 0L;
            StreamHelper2.CopyAllBytes(sourceImage.DataStreamContainer, streamContainer);
          }
          else
          {
            // Six stages below each raise one RelativeProgress event, matching the count of six
            // given here.
            ProgressReporter progress = ProgressAdapter.Wrap(6, options.ProgressEventHandler);
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            // The header takes depth, channel count and color mode from the options and its size
            // from exportBounds; it is written first because a PSD file starts with it.
            PsdHeader2 header = this.CreateHeader(psdOptions);
            header.Height = exportBounds.Height;
            header.Width = exportBounds.Width;
            header.Write(streamContainer);
            // With UpdateMetadata, the XMP must carry creatorTool. An existing basic package is
            // updated, and a missing one is added. A PSD source without XMP gets a new packet,
            // which is also stored on the source image. A non-PSD source gets a standalone packet.
            // In every case, the packet goes into the resources as an XmpResource.
            if (psdOptions.UpdateMetadata)
            {
              Aspose.PSD.FileFormats.Psd.Resources.XmpResource xmpResource = new Aspose.PSD.FileFormats.Psd.Resources.XmpResource();
              if (sourceImage is Aspose.PSD.FileFormats.Psd.PsdImage)
              {
                Aspose.PSD.FileFormats.Psd.PsdImage psdImage2 = (Aspose.PSD.FileFormats.Psd.PsdImage) sourceImage;
                if (psdImage2.XmpData != null)
                {
                  if (psdImage2.XmpData.ContainsPackage(StringTable.DecodeString(2109635481)))
                  {
                    ((Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage) psdImage2.XmpData.GetPackage(StringTable.DecodeString(2109635481))).SetCreatorTool(creatorTool);
                  }
                  else
                  {
                    Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage xmpBasicPackage = new Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage();
                    xmpBasicPackage.SetCreatorTool(creatorTool);
                    psdImage2.XmpData.AddPackage((Aspose.PSD.Xmp.XmpPackageBase) xmpBasicPackage);
                  }
                }
                else
                {
                  Aspose.PSD.Xmp.XmpPacketWrapper xmpPacketWrapper = new Aspose.PSD.Xmp.XmpPacketWrapper();
                  Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage xmpBasicPackage = new Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage();
                  xmpBasicPackage.SetCreatorTool(creatorTool);
                  xmpPacketWrapper.AddPackage((Aspose.PSD.Xmp.XmpPackageBase) xmpBasicPackage);
                  psdImage2.XmpData = xmpPacketWrapper;
                }
                xmpResource.XmpData = psdImage2.XmpData;
                psdOptions.Resources = Aspose.PSD.FileFormats.Psd.PsdImage.anrk(psdOptions.Resources, (Aspose.PSD.FileFormats.Psd.ResourceBlock) xmpResource, true);
              }
              else
              {
                Aspose.PSD.Xmp.XmpPacketWrapper xmpPacketWrapper = new Aspose.PSD.Xmp.XmpPacketWrapper();
                Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage xmpBasicPackage = new Aspose.PSD.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage();
                xmpBasicPackage.SetCreatorTool(creatorTool);
                xmpPacketWrapper.AddPackage((Aspose.PSD.Xmp.XmpPackageBase) xmpBasicPackage);
                xmpResource.XmpData = xmpPacketWrapper;
                psdOptions.Resources = Aspose.PSD.FileFormats.Psd.PsdImage.anrk(psdOptions.Resources, (Aspose.PSD.FileFormats.Psd.ResourceBlock) xmpResource, true);
              }
            }
            else if (sourceImage is Aspose.PSD.FileFormats.Psd.PsdImage)
            {
              Aspose.PSD.FileFormats.Psd.PsdImage psdImage2 = (Aspose.PSD.FileFormats.Psd.PsdImage) sourceImage;
              if (psdImage2.XmpData != null)
              {
                Aspose.PSD.FileFormats.Psd.Resources.XmpResource xmpResource = new Aspose.PSD.FileFormats.Psd.Resources.XmpResource();
                xmpResource.XmpData = psdImage2.XmpData;
                psdOptions.Resources = Aspose.PSD.FileFormats.Psd.PsdImage.anrk(psdOptions.Resources, (Aspose.PSD.FileFormats.Psd.ResourceBlock) xmpResource, true);
              }
            }
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            // This palette is used for the dvl section, the resource list, the layer section and
            // the pixel reader, so every section is written against the same palette.
            Aspose.PSD.IColorPalette palette = alm.myp(psdOptions.ColorMode, psdOptions.Palette);
            dvl dvl = new dvl(psdOptions.ColorMode, (int) psdOptions.ChannelBitsCount, palette);
            // Written directly after the header; the order header, this section, resources, layer
            // section, image data follows the PSD layout and must not change.
            dvl.aszp(streamContainer);
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            but but = new but();
            Aspose.PSD.FileFormats.Psd.ResourceBlock[] array = (Aspose.PSD.FileFormats.Psd.ResourceBlock[]) null;
            array = psdOptions.Resources;
            // Resources are first filtered through alm.myp with the palette and file version, then
            // written for that version.
            but.swa(alm.myp(array, palette, psdOptions.Version).ToArray());
            but.swa(streamContainer, psdOptions.Version);
            PsdLayerDocument psdLayersInfo = new PsdLayerDocument();
            // Indexed and Duotone output and non-PSD sources keep the empty PsdLayerDocument, so
            // no layers are written for them.
            if (sourceImage is Aspose.PSD.FileFormats.Psd.PsdImage && psdOptions.ColorMode != Aspose.PSD.FileFormats.Psd.ColorModes.Indexed && psdOptions.ColorMode != Aspose.PSD.FileFormats.Psd.ColorModes.Duotone)
            {
              Aspose.PSD.FileFormats.Psd.PsdImage psdImage2 = (Aspose.PSD.FileFormats.Psd.PsdImage) sourceImage;
              psdLayersInfo = psdImage2.avma();
            }
            // Rejects layer sets that ValidateLayers refuses, before the layer section is saved.
            this.ValidateLayers(header, psdLayersInfo);
            // RemoveGlobalTextEngineResource changes the source image itself through avmg.
            if (psdOptions.RemoveGlobalTextEngineResource)
              (sourceImage as Aspose.PSD.FileFormats.Psd.PsdImage).avmg();
            PixelBlender.LayerProcessor.sbu(psdLayersInfo.GetLayers());
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            // The compression method is passed as its numeric value.
            psdLayersInfo.SaveLayerSection(streamContainer, (int) psdOptions.ChannelBitsCount, palette, header, (int) (short) psdOptions.CompressionMethod);
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            PsdChannelCodec channelCodec = new PsdChannelCodec();
            // Merged image data uses RLE only when RLE was requested; any other method falls back
            // to Raw.
            channelCodec.SetCompression(psdOptions.CompressionMethod == Aspose.PSD.FileFormats.Psd.CompressionMethod.RLE ? Aspose.PSD.FileFormats.Psd.CompressionMethod.RLE : Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw);
            channelCodec.WriteCompression(streamContainer);
            // Declared outside the try block so that the finally block can dispose whatever was
            // created, even if loading fails.
            ImageDataReader loader = (ImageDataReader) null;
            Aspose.PSD.IPartialArgb32PixelLoader pixelLoader = (Aspose.PSD.IPartialArgb32PixelLoader) null;
            try
            {
              ImageFormatKey source = new ImageFormatKey(header.ColorMode, channelCodec.GetCompression(), header.Depth);
              // The reader is bound to the output container at its current position, directly
              // after the compression marker, using the header and palette just written.
              loader = FormatRegistry2.LoadImage(source, streamContainer, streamContainer.Position, header, palette);
              pixelLoader = (Aspose.PSD.IPartialArgb32PixelLoader) loader;
              // For a cached PSD source with RefreshImagePreviewData set and a non-empty anrk(),
              // the reader is wrapped in a LayerProcessor that receives the layers, bounds and
              // avmc() and reports its own progress per layer.
              if (sourceImage.IsCached && sourceImage is Aspose.PSD.FileFormats.Psd.PsdImage)
              {
                Aspose.PSD.FileFormats.Psd.PsdImage psdImage2 = (Aspose.PSD.FileFormats.Psd.PsdImage) sourceImage;
                if (psdOptions.RefreshImagePreviewData && psdImage2.anrk().Length > 0)
                {
                  Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers = psdImage2.Layers;
                  ProgressReporter groupProgress = ProgressAdapter.Wrap(layers.Length, options.ProgressEventHandler);
                  pixelLoader = (Aspose.PSD.IPartialArgb32PixelLoader) new PixelBlender.LayerProcessor(layers, sourceImage.Bounds, psdImage2.avmc(), (Aspose.PSD.IPartialArgb32PixelLoader) loader, groupProgress);
                  ((PixelBlender.LayerProcessor) pixelLoader).sbu(psdImage2.avni());
                }
              }
              ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
              // An empty overlap skips pixel loading, but FlushPendingRows still runs.
              Aspose.PSD.Rectangle intersection = Aspose.PSD.Rectangle.Intersect(sourceImage.Bounds, exportBounds);
              using (PartialRasterLoader rasterLoader = new PartialRasterLoader(rasterImage, exportBounds, pixelLoader, palette, true))
              {
                if (intersection.Width > 0 && intersection.Height > 0)
                {
                  // With a transparent color set, pixels pass through a ColorKeyReplacer built
                  // from the transparent and background ARGB values before reaching rasterLoader.
                  if (rasterImage.HasTransparentColor)
                  {
                    Aspose.PSD.Color transparentColor = rasterImage.TransparentColor;
                    ColorKeyReplacer colorKeyReplacer = new ColorKeyReplacer(transparentColor.ToArgb(), rasterImage.BackgroundColor.ToArgb(), rasterLoader);
                    rasterImage.LoadPartialArgb32Pixels(intersection, colorKeyReplacer);
                  }
                  else
                    rasterImage.LoadPartialArgb32Pixels(intersection, rasterLoader);
                }
                // Called inside the using block so that pending rows reach the reader before
                // rasterLoader is disposed.
                rasterLoader.FlushPendingRows();
              }
            }
            finally
            {
              // The wrapper, if any, is disposed first; loader is disposed separately only when it
              // was wrapped, so the same object is never disposed twice.
              if (pixelLoader is System.IDisposable disposableLoader)
                disposableLoader.Dispose();
              if (loader != null && pixelLoader != (Aspose.PSD.IPartialArgb32PixelLoader) loader)
                loader.Dispose();
              pixelLoader = (Aspose.PSD.IPartialArgb32PixelLoader) null;
              loader = (ImageDataReader) null;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Copies one page into multiPageImage. When composition.aknk() is 1, the page goes into the
  /// image itself. Otherwise, the first call adds a regular layer, takes layer 0 and trims the list
  /// to one layer, disposing layer 1; each later call adds a new layer. After fbt.afrz runs with
  /// the source and target, pixels in the overlap of image.Bounds and exportBounds flow through a
  /// cxa loader on the target.
  /// </summary>
  protected override void SaveRaster(ImageExporterBase.ExportState composition, Aspose.PSD.RasterImage image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle exportBounds)
  {
    Aspose.PSD.RasterImage rasterImage;
    if (composition.aknk() == 1)
    {
      rasterImage = (Aspose.PSD.RasterImage) this.multiPageImage;
    }
    else
    {
      if (isFirstLayer)
      {
        this.multiPageImage.AddRegularLayer();
        rasterImage = (Aspose.PSD.RasterImage) this.multiPageImage.Layers[0];
        Aspose.PSD.FileFormats.Psd.Layers.Layer[] layers = this.multiPageImage.Layers;
        if (layers.Length > 1)
        {
          layers[1].Dispose();
          System.Array.Resize<Aspose.PSD.FileFormats.Psd.Layers.Layer>(ref layers, 1);
          this.multiPageImage.Layers = layers;
        }
      }
      else
        rasterImage = (Aspose.PSD.RasterImage) this.multiPageImage.AddRegularLayer();
    }
    fbt.afrz(image, rasterImage);
    Aspose.PSD.Rectangle intersection = Aspose.PSD.Rectangle.Intersect(image.Bounds, exportBounds);
    if (intersection.Width > 0 && intersection.Height > 0)
    {
      Aspose.PSD.IPartialArgb32PixelLoader layerPixelLoader = (Aspose.PSD.IPartialArgb32PixelLoader) new cxa(rasterImage);
      using (PartialRasterLoader rasterLoader = new PartialRasterLoader(image, exportBounds, layerPixelLoader, (Aspose.PSD.IColorPalette) null, true))
      {
        image.LoadPartialArgb32Pixels(intersection, (Aspose.PSD.IPartialArgb32PixelLoader) rasterLoader);
        rasterLoader.FlushPendingRows();
      }
    }
    this.isFirstLayer = false;
  }

  /// <summary>
  /// With skip set, nothing is prepared; FinishExport needs the same skip value, because with skip
  /// false it saves multiPageImage.
  /// </summary>
  protected override void PrepareExport(Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, ImageExporterBase.ExportState composition, Aspose.PSD.Rectangle exportBounds, bool skip)
  {
    if (skip)
      return;
    if (options is Aspose.PSD.ImageOptions.PsdOptions psdOptions && psdOptions.PsdVersion == Aspose.PSD.FileFormats.Psd.PsdVersion.Psb)
      this.saveOptions = options;
    this.outputStream = stream;
    // The new image takes the export rectangle's width and height, and isFirstLayer is reset for
    // the next SaveRaster.
    this.multiPageImage = new Aspose.PSD.FileFormats.Psd.PsdImage(exportBounds.Width, exportBounds.Height);
    this.isFirstLayer = true;
  }

  protected override void FinishExport(bool skip, ImageExporterBase.ExportState composition)
  {
    if (skip)
      return;
    // Saves with the remembered PSB options if present, otherwise with the Save overload without
    // options. The image is then disposed, and the image and options fields are cleared for the
    // next PrepareExport.
    if (this.saveOptions != null)
      this.multiPageImage.Save(this.outputStream, this.saveOptions);
    else
      this.multiPageImage.Save(this.outputStream);
    this.multiPageImage.Dispose();
    this.multiPageImage = (Aspose.PSD.FileFormats.Psd.PsdImage) null;
    this.saveOptions = (Aspose.PSD.ImageOptionsBase) null;
  }

  /// <summary>
  /// Picks PsdHeader2 for Psd and VersionedFormat for Psb, and throws PsdImageException for any
  /// other version. Only depth, channel count and color mode are set here; the caller sets width
  /// and height.
  /// </summary>
  private PsdHeader2 CreateHeader(Aspose.PSD.ImageOptions.PsdOptions options)
  {
    ExportScopeFactory.adox(4720037);
    PsdHeader2 header;
    switch (options.PsdVersion)
    {
      case Aspose.PSD.FileFormats.Psd.PsdVersion.Psd:
        header = new PsdHeader2();
        break;
      case Aspose.PSD.FileFormats.Psd.PsdVersion.Psb:
        header = new VersionedFormat();
        break;
      default:
        throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109635516));
    }
    header.Depth = options.ChannelBitsCount;
    header.ChannelCount = options.ChannelsCount;
    header.ColorMode = options.ColorMode;
    return header;
  }

  /// <summary>
  /// Joins three parts with a decoded separator: a decoded leading text, the version of the
  /// assembly that defines PsdImage, and the OS version string placed between two decoded texts.
  /// </summary>
  private static string BuildCreatorTool()
  {
    string[] strArray = new string[3]
    {
      StringTable.DecodeString(2109498718),
      System.Reflection.Assembly.GetAssembly(typeof (Aspose.PSD.FileFormats.Psd.PsdImage)).GetName().Version.ToString(),
      StringTable.DecodeString(2109500800) + System.Environment.OSVersion.ToString() + StringTable.DecodeString(2109500808)
    };
    return string.Join(StringTable.DecodeString(2109491798), strArray);
  }

  private void ValidateLayers(PsdHeader2 psdHeader, PsdLayerDocument psdLayersInfo)
  {
    // Throws only when all three conditions hold: CMYK color mode, exactly four channels, and
    // GetNegativeLayerCount() true.
    if (psdHeader.ColorMode == Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk && psdHeader.ChannelCount == (short) 4 && psdLayersInfo.GetNegativeLayerCount())
      throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109635549));
  }
}
