using System;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Handles the META_SELECTCLIPREGION record in source WMF data.
/// </summary>
internal sealed class WmfSelectClipRegionHandler : WmfRecordHandler
{
    /// <summary>
    /// Executes handler for the specified wmf object for a specified device context.
    /// </summary>
    /// <param name="obj">The WMF object.</param>
    /// <param name="isPlaceable">Whether the WMF is placeable.</param>
    /// <param name="dc">The device context.</param>
    /// <exception cref="ArgumentException">Invalid WMF object</exception>
    public override void Execute(WmfObject obj, bool isPlaceable, IPositionable dc)
    {
        WmfSelectClipRegion wmfClip = obj as WmfSelectClipRegion;
        if (!(obj is WmfSelectClipRegion))
        {
            throw new ArgumentException(GetType().Name + " invokes for " + obj.GetType().Name);
        }

        // The region is looked up by object index against this device context.
        EmfRegionData clip = RegionConverter3.ConvertRegion(wmfClip.ObjectIndex, dc);
        // A null region leaves the current clip untouched instead of clearing it.
        if (clip != null)
        {
            // RGN_COPY makes the converted region replace the existing clip rather than intersect
            // or merge with it.
            dc.GetGraphicsGetter().CombineClip(EmfRegionMode.RGN_COPY, clip);
        }
    }
}
