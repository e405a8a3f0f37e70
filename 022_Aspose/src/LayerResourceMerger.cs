/*
 * Merges smart object filter mask data into a layer resource list. The input array is copied into
 * a list, and ExtractFxidResource receives it together with a fresh string-keyed map. Every
 * SmartObjectLayer is passed to ReadFilterMask with that same map, and MergeFxidResource combines
 * all three. A null or empty array returns unchanged.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;

internal static class LayerResourceMerger
{
	internal static LayerResource[] MergeSmartObjectResources(LayerResource[] resources, Layer[] layers)
	{
		if (resources == null || resources.Length == 0)
		{
			return resources;
		}
		List<LayerResource> list = new List<LayerResource>(resources);
		Dictionary<string, FilterEffectMaskData> dictionary = new Dictionary<string, FilterEffectMaskData>();
		FXidResource fxidResource = LayerResourceHelper.ExtractFxidResource(list, dictionary);
		for (int i = 0; i < layers.Length; i++)
		{
			SmartObjectLayer smartObjectLayer = layers[i] as SmartObjectLayer;
			if (smartObjectLayer != null)
			{
				SmartObjectResolver.ReadFilterMask(smartObjectLayer, dictionary);
			}
		}
		return LayerResourceHelper.MergeFxidResource(list, fxidResource, dictionary);
	}
}
