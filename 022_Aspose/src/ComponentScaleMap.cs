/// <summary>
/// Picks a sampler for each component listed in a scan and stores it by component id. The choice
/// depends on how that component's sampling factors compare with the frame's largest ones. The
/// constructor walks the scan's selectors, finds each id among the frame's components, and picks an
/// unscaled, half-width, half-height or quarter sampler. The three scaled samplers all get the same
/// blocks-per-line value. A selector with no matching component, or any other factor ratio, stops
/// construction with an exception.
/// </summary>
internal sealed class ComponentScaleMap
{
    private readonly System.Collections.Generic.Dictionary<int, ComponentSampler> samplers;

    public ComponentScaleMap(FrameHeaderSource source)
    {
        samplers = new System.Collections.Generic.Dictionary<int, ComponentSampler>();
        ComponentInfo component;
        int componentId;
        int componentIndex;
        int selectorIndex;
        // Computed once before the loop, since it depends only on the frame's samples per line and
        // largest horizontal factor, not on the component.
        int blocksPerLine = MathHelpers.DivideCeiling(source.GetFrame().GetSamplesPerLine(), source.GetFrame().GetMaxHorizontalFactor());
        for (selectorIndex = 0; (selectorIndex < source.GetScan().ComponentSelectors.Length); selectorIndex++)
        {
            componentId = source.GetScan().ComponentSelectors[selectorIndex];
            component = null;
            // Linear search in which the first component with this id wins.
            for (componentIndex = 0; (componentIndex < source.GetFrame().GetComponents().Length); componentIndex++)
            {
                if ((source.GetFrame().GetComponents()[componentIndex].GetId() == componentId))
                {
                    component = source.GetFrame().GetComponents()[componentIndex];
                    break;
                }
            }

            // A selector naming an id that no frame component has is treated as a load error.
            if ((component == null))
            {
                throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageLoadException(StringTable.Get(1625589161)));
            }

            // Example with largest factors 2x2 (horizontal by vertical): a 2x2 component is
            // unscaled, 1x2 is half width, 2x1 is half height and 1x1 is quarter.
            if (((component.GetHorizontalFactor() == source.GetFrame().GetMaxHorizontalFactor()) && (component.GetVerticalFactor() == source.GetFrame().GetMaxVerticalFactor())))
            {
                // A repeated id in the selectors replaces the earlier entry rather than adding a
                // second one.
                samplers[componentId] = new UnscaledSampler();
            }
            else if (((component.GetHorizontalFactor() * 2) == source.GetFrame().GetMaxHorizontalFactor() && (component.GetVerticalFactor() == source.GetFrame().GetMaxVerticalFactor())))
            {
                samplers[componentId] = new HalfWidthSampler(blocksPerLine);
            }
            else if (((component.GetHorizontalFactor() == source.GetFrame().GetMaxHorizontalFactor()) && ((component.GetVerticalFactor() * 2) == source.GetFrame().GetMaxVerticalFactor())))
            {
                samplers[componentId] = new HalfHeightSampler(blocksPerLine);
            }
            else if ((((component.GetHorizontalFactor() * 2) == source.GetFrame().GetMaxHorizontalFactor()) && ((component.GetVerticalFactor() * 2) == source.GetFrame().GetMaxVerticalFactor())))
            {
                samplers[componentId] = new QuarterSampler(blocksPerLine);
            }
            else
            {
                // Any other ratio, such as a factor of 1 against a largest factor of 4, is
                // rejected as unsupported.
                throw new Aspose.PSD.CoreExceptions.ImageFormats.JpegException(StringTable.Get(1625589936), new System.NotSupportedException(StringTable.Get(1625589918)));
            }
        }
    }

    internal sealed class UnscaledSampler : ComponentSampler
    {
        public UnscaledSampler()
        {
        }
    }

    internal sealed class HalfWidthSampler : ComponentSampler
    {
        private readonly int blocksPerLine;

        public HalfWidthSampler(int blocksPerLine)
        {
            this.blocksPerLine = blocksPerLine;
        }
    }

    internal sealed class QuarterSampler : ComponentSampler
    {
        private readonly int blocksPerLine;

        public QuarterSampler(int blocksPerLine)
        {
            this.blocksPerLine = blocksPerLine;
        }
    }

    internal sealed class HalfHeightSampler : ComponentSampler
    {
        private readonly int blocksPerLine;

        public HalfHeightSampler(int blocksPerLine)
        {
            this.blocksPerLine = blocksPerLine;
        }
    }
}
