using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Represents helper class to easy build layered images.
/// </summary>
internal sealed class ImageLayerBuilder
{
    /// <summary>
    /// The "8BIM" signature.
    /// </summary>
    internal static int GetMagicNumber() => 0x3842494D;

    /// <summary>
    /// Creates the image layer.
    /// </summary>
    /// <param name="frameCount">The frame count.</param>
    /// <param name="layerInfo">The layer information.</param>
    /// <param name="layerName">The layer name.</param>
    /// <param name="frame">The frame rectangle.</param>
    /// <param name="isPrimary">Selects the kind of the leading resource.</param>
    /// <returns>The image layer.</returns>
    internal static PsdLayer CreateImage(int frameCount, PsdLayerInfo layerInfo, string layerName, Rectangle frame, bool isPrimary)
    {
        // Resources are built first. The layer then takes its bounds, flags, name and channels
        // from SetupImageLayers.
        ResourceBase[] resources = BuildResources(frameCount, frame, isPrimary);
        PsdLayer imageParameters = new PsdLayer();
        imageParameters.SetResources(resources);
        SetupImageLayers(imageParameters, layerName, frame);

        return imageParameters;
    }

    /// <summary>
    /// Build the layer metadata and channels.
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <param name="layerName">The layer name.</param>
    /// <param name="frame">The frame rectangle.</param>
    internal static void SetupImageLayers(PsdLayer layer, string layerName, Rectangle frame)
    {
        // The edges come straight from the frame, so the header's width and height match right
        // minus left and bottom minus top.
        layer.SetTop(frame.Top);
        layer.SetLeft(frame.Left);
        layer.SetBottom(frame.Bottom);
        layer.SetRight(frame.Right);
        layer.GetHeader().bawd(frame.Width);
        layer.GetHeader().bawb(frame.Height);
        layer.SetFlags((ColorMode)8);
        layer.SetName(layerName);
        // Full opacity, and the layer is visible from the start.
        layer.SetOpacity(255);
        layer.SetVisible(true);

        // Each channel gets one byte per pixel in both its data array and its info array. For
        // example, a 10x4 frame gives 40 bytes each. An empty frame gives zero-length arrays.
        int pixelsCount = frame.Width * frame.Height;

        PsdChannelInfo alphaChannel = new PsdChannelInfo();
        alphaChannel.SetChannelId(-1);
        alphaChannel.SetData(new byte[pixelsCount]);
        alphaChannel.SetInfoData(new byte[pixelsCount]);

        PsdChannelInfo redChannel = new PsdChannelInfo();
        redChannel.SetChannelId(0);
        redChannel.SetData(new byte[pixelsCount]);
        redChannel.SetInfoData(new byte[pixelsCount]);

        PsdChannelInfo greenChannel = new PsdChannelInfo();
        greenChannel.SetChannelId(1);
        greenChannel.SetData(new byte[pixelsCount]);
        greenChannel.SetInfoData(new byte[pixelsCount]);

        PsdChannelInfo blueChannel = new PsdChannelInfo();
        blueChannel.SetChannelId(2);
        blueChannel.SetData(new byte[pixelsCount]);
        blueChannel.SetInfoData(new byte[pixelsCount]);

        // Alpha comes first with id -1, then red 0, green 1 and blue 2, following the PSD channel
        // id convention where -1 is the transparency mask.
        layer.SetChannels(new PsdChannelInfo[] { alphaChannel, redChannel, greenChannel, blueChannel });
    }

    /// <summary>
    /// Builds the layer resources.
    /// </summary>
    /// <param name="frameCount">The frame count.</param>
    /// <param name="frame">The frame rectangle.</param>
    /// <param name="isPrimary">Selects the kind of the leading resource.</param>
    /// <returns>The layer resources.</returns>
    private static ResourceBase[] BuildResources(int frameCount, Rectangle frame, bool isPrimary)
    {
        EncodingPreamble preamble;
        // Only the preamble kind depends on isPrimary: 3 when false, 2 when true.
        if (!isPrimary)
        {
            preamble = ValueFactory.CreateWrapper((EffectKind)3);
        }
        else
        {
            preamble = ValueFactory.CreateWrapper((EffectKind)2);
        }

        // The preamble is always the first resource. The list built from frameCount follows it.
        List<ResourceBase> resources = new List<ResourceBase> { (ResourceBase)preamble };
        // The cast requires the items of the default list to be ResourceBase.
        resources.AddRange((IEnumerable<ResourceBase>)ValueFactory.CreateDefaultList(frameCount));
        return resources.ToArray();
    }
}
