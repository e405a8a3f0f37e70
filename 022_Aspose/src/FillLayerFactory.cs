/*
 * Builds a FillLayer from the first resource that is a SoCoResource, GdFlResource or PtFlResource.
 * It returns null when no resource matches or the array is empty.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillLayers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class FillLayerFactory
{
  public static FillLayer CreateFillLayer(
    PsdHeader2 header,
    IColorPalette iColorPalette,
    LayerResource[] resources,
    PsdLayerDocument settings)
  {
    foreach (LayerResource resource in resources)
    {
      if (resource is SoCoResource)
        return new FillLayer(header, iColorPalette);
      if (resource is GdFlResource)
        return new FillLayer(header, iColorPalette);
      if (resource is PtFlResource)
      {
        FillLayer fillLayer = new FillLayer(header, iColorPalette);
        // Only PtFlResource layers get subscribed. Removing before adding stops the handler from
        // being attached twice, since delegates over the same target and method compare equal.
        settings.RemoveResourcesChangedHandler(new EventHandler<LayerResourcesEventArgs>(fillLayer.OnResourcesChanged));
        settings.AddResourcesChangedHandler(new EventHandler<LayerResourcesEventArgs>(fillLayer.OnResourcesChanged));
        return fillLayer;
      }
    }
    return null;
  }
}
