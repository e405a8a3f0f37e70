/*
 * Maps each component id listed in a JPEG scan to a writer chosen from that component's sampling
 * factors. The constructor finds the frame component for each scan id and compares its packed high
 * and low values with the frame's maximum horizontal and vertical sampling. GetComponent then
 * returns the writer for an id, and the map does not change after construction.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;
using Aspose.PSD.ImageLoadOptions;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

/// <remarks>Not a documented type.</remarks>
internal sealed class JpegComponentMap
{
    /// <summary>
    /// Keyed by component id. The constructor assigns through the indexer, so if an id repeats in
    /// the scan, only its last writer is kept.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, IShortSequenceWriter> componentWriters;

    public JpegComponentMap(FrameHeader2 header)
    {
        componentWriters = new System.Collections.Generic.Dictionary<int, IShortSequenceWriter>();
        LayerBlendHeader component;
        int componentId;
        int j;
        int i;

        // Samples per line rounded up to a multiple of the maximum horizontal sampling; for
        // example, 101 with a maximum of 2 gives 102. Every scaled writer receives this value.
        int paddedWidth = BitMath2.RoundUpToMultiple(header.GetFrame().GetSamplesPerLine(), header.GetFrame().GetMaxHorizontalSampling());
        for (i = 0; i < header.GetScan().ComponentIds.Length; i++)
        {
            componentId = header.GetScan().ComponentIds[i];
            component = null;

            // Linear search of the frame components for the first one whose kind equals the scan
            // id.
            for (j = 0; j < header.GetFrame().GetComponents().Length; j++)
            {
                if (header.GetFrame().GetComponents()[j].GetKind() == componentId)
                {
                    component = header.GetFrame().GetComponents()[j];
                    break;
                }
            }

            // A scan id with no matching frame component fails the load rather than being skipped.
            if (component == null)
            {
                throw new FrameworkException(string.Empty, new ImageLoadException(StringTable.DecodeString(2109625930)));
            }

            // The cases are tested in order, and a component equal to the maximum on both axes
            // needs no scaling.
            if (component.GetPackedHigh() == header.GetFrame().GetMaxHorizontalSampling() && component.GetPackedLow() == header.GetFrame().GetMaxVerticalSampling())
            {
                componentWriters[componentId] = new UnscaledComponent();
            }
            else if (component.GetPackedHigh() * 2 == header.GetFrame().GetMaxHorizontalSampling() && component.GetPackedLow() == header.GetFrame().GetMaxVerticalSampling())
            {
                componentWriters[componentId] = new HalfWidthComponent(paddedWidth);
            }
            else if (component.GetPackedHigh() == header.GetFrame().GetMaxHorizontalSampling() && component.GetPackedLow() * 2 == header.GetFrame().GetMaxVerticalSampling())
            {
                componentWriters[componentId] = new HalfHeightComponent(paddedWidth);
            }
            else if (component.GetPackedHigh() * 2 == header.GetFrame().GetMaxHorizontalSampling() && component.GetPackedLow() * 2 == header.GetFrame().GetMaxVerticalSampling())
            {
                // Example: with maximum sampling of 2 by 2, a component of 1 by 1 passes both
                // doubled checks and gets the quarter-size writer. Any ratio other than 1 or 2 on
                // an axis falls through to the exception.
                componentWriters[componentId] = new QuarterSizeComponent(paddedWidth);
            }
            else
            {
                throw new JpegException(StringTable.DecodeString(2109612345), new NotSupportedException(StringTable.DecodeString(2109612379)));
            }
        }
    }

    /// <summary>
    /// Uses the dictionary indexer, so an id that was not in the scan throws KeyNotFoundException.
    /// </summary>
    public IShortSequenceWriter GetComponent(int componentId)
    {
        return componentWriters[componentId];
    }

    internal sealed class UnscaledComponent : IShortSequenceWriter
    {
        public UnscaledComponent()
        {
        }
    }

    internal sealed class HalfWidthComponent : IShortSequenceWriter
    {
        private readonly int width;

        public HalfWidthComponent(int width)
        {
            this.width = width;
        }
    }

    internal sealed class QuarterSizeComponent : IShortSequenceWriter
    {
        private readonly int width;

        public QuarterSizeComponent(int width)
        {
            this.width = width;
        }
    }

    internal sealed class HalfHeightComponent : IShortSequenceWriter
    {
        private readonly int width;

        public HalfHeightComponent(int width)
        {
            this.width = width;
        }
    }
}
