/*
 * Reads a PSD stream in sequence: header, color mode data, image resources, layer info and merged
 * image data, then builds a PsdImage from them. A progress handler created for six steps gets one
 * relative report before each of the six stages. PsdLoadOptions adjust the header settings and
 * initialize the layer resource registry before resources are parsed. If a step after layer info
 * has been read throws, the layers already read are disposed and the exception is rethrown.
 */
#nullable disable
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Resources;

namespace Aspose.PSD
{
  internal sealed partial class PsdImageLoader2 : IImageLoader
  {
    [MemberScope]
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
      LayerContext layerContext = (LayerContext) null;
      // The count of six matches the six ReportProgress calls below. A null loadOptions is passed
      // through the cast as null.
      ProgressHandler ProgressEventHandlerInfo = ProgressHandler.Create(6, (ProgressSource) loadOptions);
      // Reading starts at the stream's beginning, whatever position the caller left it at.
      stream.SeekBegin();
      EmptyMarkerD.ReportProgress((LayerContext2) ProgressEventHandlerInfo, ProgressManagement.EventType.RelativeProgress);
      PsdImage2 headerData = PsdImage2.Read(stream);
      EmptyMarkerD.ReportProgress((LayerContext2) ProgressEventHandlerInfo, ProgressManagement.EventType.RelativeProgress);
      ColorModeData stats = ColorModeData.Read(stream);
      int index;
      // Both branches initialize the registry before LayerResourceSet.Read, which receives the
      // header settings adjusted here.
      if (loadOptions is ImageLoadOptions.PsdLoadOptions psdLoadOptions)
      {
        headerData.GetSettings().ApplyLoadOptions(psdLoadOptions);
        LayerResourcesRegistry.Initialize(psdLoadOptions);
      }
      else
        LayerResourcesRegistry.Initialize();
      EmptyMarkerD.ReportProgress((LayerContext2) ProgressEventHandlerInfo, ProgressManagement.EventType.RelativeProgress);
      LayerResourceSet pixelLoadingContext = LayerResourceSet.Read(stream, headerData.GetSettings());
      IPsdColorPalette colorPalette = (IPsdColorPalette) null;
      // A palette is built for Indexed or Duotone, or for any mode whose color data is non-empty.
      // For example, RGB with zero-length color data keeps a null palette.
      if (headerData.GetColorMode() == ColorModes.Indexed || headerData.GetColorMode() == ColorModes.Duotone || stats.GetColorData().Length != 0)
        colorPalette = PsdImageLoader2.CreateColorPalette(pixelLoadingContext, stats);
      // Failures while reading the header, color data or resources propagate directly, without the
      // layer cleanup below.
      try
      {
        EmptyMarkerD.ReportProgress((LayerContext2) ProgressEventHandlerInfo, ProgressManagement.EventType.RelativeProgress);
        layerContext = EmptyMarkerN2.ReadLayerInfo(stream, headerData, (IColorPalette) colorPalette, (LayerContext2) ProgressEventHandlerInfo);
        // Each image resource is attached to the layer context only after that context exists.
        for (index = 0; index < pixelLoadingContext.GetResources().Length; ++index)
          pixelLoadingContext.GetResources()[index].Attach(layerContext);
        EmptyMarkerD.ReportProgress((LayerContext2) ProgressEventHandlerInfo, ProgressManagement.EventType.RelativeProgress);
        LayerGroupInformationResource resource;
        // Groups are recomputed first, and then the layer tree is rebuilt from the current layer
        // list.
        if (pixelLoadingContext.TryGetResource<LayerGroupInformationResource>(out resource))
        {
          resource.UpdateGroups();
          layerContext.GetLayerTree().Update(layerContext.GetLayers());
        }
        EmptyMarkerD.ReportProgress((LayerContext2) ProgressEventHandlerInfo, ProgressManagement.EventType.RelativeProgress);
        // Merged data is read last and receives the mask info taken from the layer context.
        MergedImageData mergedImageCompression = MergedImageData.Read(stream, headerData, (IColorPalette) colorPalette, layerContext.GetMaskInfo());
        // The version handed to CreateImage is the constant 6 and is not taken from the stream.
        int version = 6;
        // Zero layers gives true, and one or more layers gives false.
        bool hasTransparencyMask = layerContext.GetLayers().Length == 0;
        PsdImage psdImage = PsdImage.CreateImage(headerData, stats, pixelLoadingContext, layerContext, mergedImageCompression, (IColorPalette) colorPalette, version, loadOptions, hasTransparencyMask);
        // Options are applied once the image exists. Extra options are applied only when
        // GetExtraOptions returns non-null.
        if (loadOptions != null)
        {
          this.ApplyLoadOptions(loadOptions, psdImage);
          if (loadOptions.GetExtraOptions() != null)
            psdImage.ApplyExtraOptions(loadOptions.GetExtraOptions());
        }
        return (Image) psdImage;
      }
      catch
      {
        // layerContext is still null if ReadLayerInfo itself threw, and then nothing is disposed.
        // Null entries and layers that are already disposed are skipped.
        if (layerContext != null && layerContext.GetLayers() != null)
        {
          foreach (Layer layer in layerContext.GetLayers())
          {
            if (layer != null && !layer.Disposed)
              layer.Dispose();
          }
        }
        // A bare throw keeps the original exception and its stack trace.
        throw;
      }
    }
  }
}
