/*
 * Loads a PSD image from a stream. It reads the header, color data, resources and layer section in
 * file order, then assembles them into a PsdImage. Along the way it raises six progress events and
 * updates the shared format registry's metered handler from the load options. It builds a palette
 * when the color mode or the color data needs one. If a later step throws, any layers already
 * loaded are disposed before the exception is rethrown.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Psd;

[TagAttribute]
internal sealed class PsdImageLoader : IImageLoader
{
	#region IImageLoader Members
	public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
	{
		PsdLayerInfo layerInfo;
		// The six steps match the six progress events raised below and the count passed to
		// CreateFromParts.
		ProgressHandlerWrapper2 progress = ProgressHandlerWrapper2.Create(6, loadOptions);
		streamContainer.SeekBegin();
		ProgressTracker.TryRaiseProgressEvent((IProgressSource)progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
		PsdHeader header = PsdHeader.TryLoad(streamContainer);
		ProgressTracker.TryRaiseProgressEvent((IProgressSource)progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
		RawEntryBlock colorData = RawEntryBlock.Load(streamContainer);
		layerInfo = null;
		// Only TextFormatSource options carry the strict-parsing and metadata settings. With any
		// other options, the metered handler is removed from the static registry, and that change
		// affects every later format detection.
		TextFormatSource resourceLoader = loadOptions as TextFormatSource;
		bool isOpenInReadOnlyMode = false;
		if (resourceLoader != null)
		{
			isOpenInReadOnlyMode = resourceLoader.GetUseStrictParsing();
			ImageFormatRegistry.RefreshMeteredHandler(resourceLoader);
		}
		else
		{
			ImageFormatRegistry.RemoveMeteredHandler();
		}
		header.IsOpenInReadOnlyMode = isOpenInReadOnlyMode;
		ProgressTracker.TryRaiseProgressEvent((IProgressSource)progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
		PsdResourceCollection resources = PsdResourceCollection.ReadFrom(streamContainer, isOpenInReadOnlyMode);
		IIndexedPalette palette = null;
		// A palette is built for indexed or duotone images, and also for any image whose color
		// data block is not empty.
		if (header.GetColorMode() == ColorModes.Indexed || header.GetColorMode() == ColorModes.Duotone || colorData.GetRawEntriesData().Length != 0)
		{
			palette = CreatePalette(resources, colorData);
		}
		PsdImage result;
		try
		{
			ProgressTracker.TryRaiseProgressEvent((IProgressSource)progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
			layerInfo = PsdLoader2.LoadLayerContainer(streamContainer, header, palette, isOpenInReadOnlyMode, progress);
			// Every resource is linked to the same layer info object.
			for (int num = 0; num < resources.Resources.Length; num++)
			{
				resources.Resources[num].LayerAndMaskInfo = layerInfo;
			}
			ProgressTracker.TryRaiseProgressEvent((IProgressSource)progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
			// Group info is applied only after the layers exist; the linked layers are then
			// updated from the grouped layer list.
			if (resources.TryGetResource<LayerGroupInfo>(out LayerGroupInfo groupInfo))
			{
				groupInfo.ApplyGroupsToLayers();
				layerInfo.GetLinkedLayersRegistry().UpdateLayers(layerInfo.GetLayers());
			}
			ProgressTracker.TryRaiseProgressEvent((IProgressSource)progress, SelneNo.ProgressManagement.EventType.RelativeProgress);
			PsdLoadContext loadContext = PsdLoadContext.CreateFromStream(streamContainer, header, palette, layerInfo.GetIsEmbeddedLayers());
			bool hasNoLayers = layerInfo.GetLayers().Length == 0;
			PsdImage psdImage = PsdImage.CreateFromParts(header, colorData, resources, layerInfo, loadContext, palette, 6, loadOptions, hasNoLayers);
			if (loadOptions != null && loadOptions.VentureLicense != null)
			{
				psdImage.ApplyHandler(loadOptions.VentureLicense);
			}
			result = psdImage;
		}
		catch
		{
			// If LoadLayerContainer itself threw, layerInfo is still null and nothing is disposed.
			// Layers that are null or already disposed are skipped.
			if (layerInfo != null && layerInfo.GetLayers() != null)
			{
				foreach (PsdLayer psdLayer in layerInfo.GetLayers())
				{
					if (psdLayer != null && !psdLayer.Disposed)
					{
						psdLayer.Dispose();
					}
				}
			}
			throw;
		}
		return result;
	}
	#endregion

	#region Obtaining ColorPalette
	private static IIndexedPalette CreatePalette(PsdResourceCollection resources, RawEntryBlock firstResource)
	{
		// When a transparency index resource is present, its index is passed to the palette along
		// with the raw color data.
		if (resources.TryGetResource(out TransparencyIndexRecord transparencyIndex))
		{
			return new RawColorPalette(firstResource.GetRawEntriesData(), transparencyIndex.GetTransparencyIndex());
		}
		return new RawColorPalette(firstResource.GetRawEntriesData());
	}

	#endregion
}
