/*
 * Turns a stream of blocks into a ContextStack2 that groups per-layer sample arrays. Decode
 * installs a new container on the AvifImage, then reads blocks until the bit reader has no more
 * bits and handles each one by its runtime type. Frames go to the render state's transforms, and
 * group nodes may open a new ElementCollector. Bit streams and layers are turned into samples by a
 * YuvConverter. GetConverter reads its settings from the container's current block and from the
 * last layer of the last collector, so it depends on the state Decode has built so far.
 */
using System;
using SelneNo.FileFormats.Avif;

///  <summary>
/// Decodes the blocks of an AVIF image into pixel samples.
///  </summary>
internal sealed class AvifImageDecoder
{
    private readonly AvifImage _avifImage;
    private readonly BlockDecoder2 _blockDecoder;
    private readonly BitStreamReader _streamReader;
    private readonly BitReader4 _bitReader;

    /// <summary>
    /// The constructor stores the renlevextors without checking them; Decode relies on all four
    /// being set.
    /// </summary>
    public AvifImageDecoder(AvifImage image, BitReader4 bitReader, BitStreamReader streamReader, BlockDecoder2 blockDecoder)
    {
        _avifImage = image;
        _bitReader = bitReader;
        _streamReader = streamReader;
        _blockDecoder = blockDecoder;
    }

    ///  <summary>
    /// Decodes the blocks.
    ///  </summary>
    ///  <returns>The image container.</returns>
    public ContextStack2 Decode()
    {
        ContextStack2 container = new ContextStack2();
        // The container must be set on the image first, because GetConverter reads it back through
        // _avifImage rather than from the local variable.
        _avifImage.SetImageContainer(container);
        RenderState10 renderState = new RenderState10();
        _avifImage.GetImageContainer().contexts.Add(renderState);
        ElementCollector collector = new ElementCollector();
        renderState.Elements.Add(collector);

        while (_bitReader.HasMoreBits())
        {
            // A fresh AvifBlockReader is built on each pass, but every pass shares the same stream
            // reader, bit reader, image and block decoder.
            AvifBlockReader blockReader = new AvifBlockReader(_streamReader, _bitReader, _avifImage, _blockDecoder);
            InstanceState block = blockReader.ReadBlock(64u);
            // Every block reaches the current collector before the type checks, frames and groups
            // included.
            collector.Accept(block);

            if (block is BlockFrame)
            {
                renderState.Transforms.Add(block as BlockFrame);
                continue;
            }

            BitStream2 stream = block as BitStream2;
            if (stream != null)
            {
                // GetConverter indexes the last layer of the current collector's root, so this
                // path needs a layer to have been added earlier.
                YuvConverter converter = GetConverter(-1, -1);
                int width = stream.aodm().codr.bvwt.addn;
                int height = stream.aodm().codr.bvwt.addm;
                // checked makes an oversized width times height throw OverflowException instead of
                // wrapping to a wrong array length; the new array replaces any samples the
                // collector held.
                int[] samples = new int[checked(width * height)];
                converter.bgho(width, height, samples);
                collector.samples = samples;
                continue;
            }

            GroupNode2 group = block as GroupNode2;
            if (group != null)
            {
                // A new collector starts only when the current one already has root content whose
                // instance id differs from the group's; a repeated id keeps filling the same
                // collector.
                if (collector.GetRootContent() != null
                    && collector.GetRootContent().GetInstanceId() != group.GetInstanceId())
                {
                    collector = new ElementCollector();
                    renderState.Elements.Add(collector);
                }

                continue;
            }

            LayerChannelState layer = block as LayerChannelState;
            if (layer != null)
            {
                // The layer is added before GetConverter runs, so the converter's three color
                // tables come from this very layer.
                collector.GetRoot().aodo().Add(layer);

                YuvConverter converter = GetConverter(-1, -1);
                int width = collector.GetRootContent().codr.bvwt.addn;
                int height = collector.GetRootContent().codr.bvwt.addm;
                int[] layerSamples = new int[checked(width * height)];
                converter.bgho(width, height, layerSamples);

                // Layer samples are appended: with 100 existing samples and a 50-sample layer, the
                // array grows to 150 and the new samples are copied from index 100.
                if (collector.samples != null)
                {
                    int newLen = checked(collector.samples.Length + layerSamples.Length);
                    int oldLen = collector.samples.Length;
                    Array.Resize(ref collector.samples, newLen);
                    Array.Copy(layerSamples, 0, collector.samples, oldLen, layerSamples.Length);
                }
                else
                {
                    collector.samples = layerSamples;
                }
            }
        }

        return container;
    }

    /// <summary>
    /// Both callers pass -1 for both sizes, so width and height come from the current block; a
    /// value above -1 would override them.
    /// </summary>
    private YuvConverter GetConverter(int imageWidth = -1, int imageHeight = -1)
    {
        // Any value above 0 gives 2, otherwise 1.
        byte pixelStreamLength = (byte)(_avifImage.GetImageContainer().GetCurrentBlock().cmiz.addz > 0 ? 2 : 1);
        byte bitDepth = (byte)(_avifImage.GetImageContainer().GetCurrentBlock().cmiz.adea > 0 ? 2 : 1);
        byte cb = (byte)_avifImage.GetImageContainer().GetCurrentBlock().cmiz.adee();
        byte cr = (byte)_avifImage.GetImageContainer().GetCurrentBlock().cmiz.adee();
        // isBiPlanar and alfaAvailable are always opposite, both taken from addw.
        bool isBiPlanar = !_avifImage.GetImageContainer().GetCurrentBlock().cmiz.addw;
        bool alfaAvailable = _avifImage.GetImageContainer().GetCurrentBlock().cmiz.addw;
        // One is added to cmjy and cmjx, so a stored 0 gives a size of 1.
        int imageSpatialWidth = _avifImage.GetImageContainer().GetCurrentBlock().cmjy + 1;
        int imageSpatialHeight = _avifImage.GetImageContainer().GetCurrentBlock().cmjx + 1;
        int width = (int)_avifImage.GetImageContainer().GetCurrentBlock().cmiz.addv;
        int height = (int)_avifImage.GetImageContainer().GetCurrentBlock().cmiz.adds;

        // Takes the newest render state, its newest collector and that collector's newest layer.
        RenderState10 renderState = _avifImage.GetImageContainer().contexts[_avifImage.GetImageContainer().contexts.Count - 1];
        ElementCollector collector = renderState.Elements[renderState.Elements.Count - 1];
        LayerChannelState layer = collector.GetRoot().aodo()[collector.GetRoot().aodo().Count - 1];
        int[,] firstTable = layer.colorSpace.abgr;
        int[,] secondTable = layer.colorSpace.abgp;
        int[,] thirdTable = layer.colorSpace.abgq;

        if (imageWidth > -1)
        {
            width = imageWidth;
        }

        if (imageHeight > -1)
        {
            height = imageHeight;
        }

        return new YuvConverter(
            pixelStreamLength,
            bitDepth,
            cb,
            cr,
            isBiPlanar,
            firstTable,
            secondTable,
            thirdTable,
            alfaAvailable,
            imageSpatialWidth,
            imageSpatialHeight,
            width,
            height
        );
    }
}
