/*
 * A bounded partial raw-data loader that also reports a row count and holds a settable completion
 * flag.
 */
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Psd.Layers.LayerResources;
using SelneNo;

internal interface IPartialRowLoader : IBoundedRawDataLoader, SelneNo.IPartialRawDataLoader
{
    int GetRowCount();
    bool IsLoadingComplete();
    void SetLoadingComplete(bool p0);
}
