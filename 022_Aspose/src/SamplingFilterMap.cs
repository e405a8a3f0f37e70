/*
 * Builds, once per set of components, a filter keyed by component kind that brings that component
 * from its own sampling factors up to the maximum ones. Each component is matched against the
 * maxima in a fixed order: equal factors, half horizontally, half in both directions, then any
 * whole divisor. For the two half cases, a tag below 2 selects a different filter class.
 */
using System.Collections.Generic;

/// <summary>
/// Maps each component to the filter that brings it to the full sampling grid.
/// </summary>
internal sealed class SamplingFilterMap
{
    private readonly Dictionary<int, IByteTransformer> filters;

    public SamplingFilterMap(LayerBlendHeader[] components, int maxHorizontal, int maxVertical)
    {
        filters = new Dictionary<int, IByteTransformer>();
        // Checks run in order and the first match wins. With maxima 2×2, a 1×2 component takes the
        // horizontal-half branch even though it also divides evenly. A component that matches no
        // branch gets no entry, and Dictionary.Add throws if two components share a kind.
        for (int i = 0; i < components.Length; i++)
        {
            LayerBlendHeader component = components[i];
            if (component.GetPackedHigh() == maxHorizontal && component.GetPackedLow() == maxVertical)
            {
                filters.Add(component.GetKind(), new PassthroughFilter());
            }
            else if (component.GetPackedHigh() * 2 == maxHorizontal && component.GetPackedLow() == maxVertical)
            {
                if (component.GetTag() < 2)
                {
                    filters.Add(component.GetKind(), new SimpleHalfFilter(component, i));
                }
                else
                {
                    filters.Add(component.GetKind(), new ChannelUpsampler(component, i, maxVertical));
                }
            }
            else if (component.GetPackedHigh() * 2 == maxHorizontal && component.GetPackedLow() * 2 == maxVertical)
            {
                if (component.GetTag() < 2)
                {
                    filters.Add(component.GetKind(), new ChromaUpsampler(component, i));
                }
                else
                {
                    filters.Add(component.GetKind(), new BoundedSource(component, i, maxVertical));
                }
            }
            else if (maxHorizontal % component.GetPackedHigh() == 0 && maxVertical % component.GetPackedLow() == 0)
            {
                filters.Add(component.GetKind(), new TileRegion(component, i, maxHorizontal, maxVertical));
            }
        }
    }

    public IByteTransformer GetFilter(LayerBlendHeader component)
    {
        // Throws KeyNotFoundException for a kind that got no filter in the constructor.
        return filters[component.GetKind()];
    }
}
