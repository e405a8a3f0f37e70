/// <summary>
/// Moves filter-effect masks between a layer's resource list and a dictionary keyed by mask GUID.
/// ExtractFxidResource finds the FXidResource and copies its masks into the dictionary.
/// MergeFxidResource writes the dictionary's masks back into that resource, or into a new one, and
/// puts it in the list.
/// </summary>
internal static class LayerResourceHelper {
    internal static Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource ExtractFxidResource(System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources, System.Collections.Generic.Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FilterEffectMaskData> masks) {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource fxid = null;
        // Only the first FXidResource is used; a GUID already present in the dictionary is
        // overwritten, and the result is null when the list has none.
        for (int index = 0; index < resources.Count; index++) {
            if (resources[index] is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource) {
                fxid = ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource) resources[index]);
                foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FilterEffectMaskData mask in fxid.FilterEffectMasks) {
                    masks[mask.GUID] = mask;
                }
                break;
            }
        }
        return fxid;
    }
    internal static Aspose.PSD.FileFormats.Psd.Layers.LayerResource[] MergeFxidResource(System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource fxid, System.Collections.Generic.Dictionary<string, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FilterEffectMaskData> masks) {
        // An empty dictionary returns the list as it is, leaving any existing FXidResource
        // untouched.
        if (masks.Count == 0) {
            return resources.ToArray();
        }
        fxid = fxid ?? new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource(1178954084, 3, null);
        // The masks follow the order in which the dictionary enumerates its values.
        fxid.amsf(new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FilterEffectMaskData>(masks.Values).ToArray());
        int found = -1;
        for (int index = 0; index < resources.Count; index++) {
            if (resources[index] is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FXidResource) {
                found = index;
                break;
            }
        }
        if (found >= 0) {
            resources[found] = fxid;
        } else {
            // Inserts before the last element, so three resources put it at index 2; an empty list
            // puts it at 0. The caller's list is changed in place.
            int insertAt = resources.Count > 0 ? resources.Count - 1 : 0;
            resources.Insert(insertAt, fxid);
        }
        return resources.ToArray();
    }
}
