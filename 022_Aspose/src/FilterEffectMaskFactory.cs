/*
 * Builds FilterEffectMaskData for a filter on a smart object layer. Both methods create
 * raw-compressed channel information sized to the target bounds and filled with defaultColor, then
 * pass some of it through dcs.yev with the same width and height. The result is packaged with the
 * resource's autb value and the filter id. CreateFilterMask reuses channels the caller supplies
 * when it has them. CreateFilterMaskFromLayer creates one new channel for each channel counted in
 * the resource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;

internal static class FilterEffectMaskFactory
{
    internal static FilterEffectMaskData CreateFilterMask(
        string name,
        Rectangle targetBounds,
        SmartObjectLayer smartObjectLayer,
        SmartObjectResource resource,
        int filterUid,
        ChannelInformation[] channels,
        ChannelInformation mask,
        int defaultColor,
        ChannelInformation[] filterMask)
    {
        ChannelInformation[] newFilterMask;
        // A non-empty filter mask from the caller is kept as it is. A null or empty one falls back
        // to dcs.yev over channels at the target size.
        if (filterMask != null && filterMask.Length > 0)
        {
            newFilterMask = filterMask;
        }
        else
        {
            newFilterMask = dcs.yev(channels, targetBounds.Width, targetBounds.Height);
        }

        // Without a mask, a new raw channel is created directly with -1 in the position the loop
        // below fills with i, and it does not pass through dcs.yev.
        var maskInfo = mask != null
            ? dcs.yev(mask, targetBounds.Width, targetBounds.Height)
            : ChannelInfoFactory.CreateChannelInformation(
                CompressionMethod.Raw,
                targetBounds.Width,
                targetBounds.Height,
                smartObjectLayer.avgq(),
                -1,
                defaultColor,
                255);

        // This extra channel is built on every call and passed through dcs.yev. It becomes the
        // last argument whatever the mask input is.
        var maskData =
            ChannelInfoFactory.CreateChannelInformation(
                CompressionMethod.Raw,
                targetBounds.Width,
                targetBounds.Height,
                smartObjectLayer.avgq(),
                -1,
                defaultColor,
                255);

        var maskInfo2 = dcs.yev(maskData, targetBounds.Width, targetBounds.Height);

        return new FilterEffectMaskData(
            name,
            targetBounds,
            resource.avhi().autb(),
            filterUid,
            newFilterMask,
            maskInfo,
            targetBounds,
            maskInfo2);
    }

    internal static FilterEffectMaskData CreateFilterMaskFromLayer(
        string name,
        Rectangle targetBounds,
        SmartObjectLayer smartObjectLayer,
        SmartObjectResource resource,
        int filterUid,
        int defaultColor)
    {
        int i;
        // The number of per-channel masks follows the resource's own channel count; a count of
        // zero gives an empty array.
        var channelCount = LayerChannelLoader.GetChannelCount(resource.avhi());
        var maskData =
            ChannelInfoFactory.CreateChannelInformation(
                CompressionMethod.Raw,
                targetBounds.Width,
                targetBounds.Height,
                smartObjectLayer.avgq(),
                -1,
                defaultColor,
                255);

        var maskInfo2 =
            dcs.yev(maskData, targetBounds.Width, targetBounds.Height);

        var maskData2 =
            ChannelInfoFactory.CreateChannelInformation(
                CompressionMethod.Raw,
                targetBounds.Width,
                targetBounds.Height,
                smartObjectLayer.avgq(),
                -1,
                defaultColor,
                255);

        var maskDatas = new ChannelInformation[channelCount];
        // Each channel gets its loop index. For example, a count of 3 creates channels 0, 1 and 2,
        // all filled with defaultColor.
        for (i = 0; i < channelCount; i++)
        {
            maskDatas[i] =
                ChannelInfoFactory.CreateChannelInformation(
                    CompressionMethod.Raw,
                    targetBounds.Width,
                    targetBounds.Height,
                    smartObjectLayer.avgq(),
                    i,
                    defaultColor,
                    255);
        }

        return new FilterEffectMaskData(
            name,
            targetBounds,
            resource.avhi().autb(),
            filterUid,
            maskDatas,
            maskData2,
            targetBounds,
            maskInfo2);
    }
}
