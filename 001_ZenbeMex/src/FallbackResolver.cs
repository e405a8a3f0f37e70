/*
 * Resolves an index, and a call with no segments picks the mode. The index source's value is
 * returned unless it is -1, which switches this call and later ones to the fallback resolver.
 * Otherwise later calls that have segments return 0.
 */
using System.Collections.Generic;

internal sealed class FallbackResolver : ISegmentResolver
{
    private readonly IIndexSource source;
    private readonly ISegmentResolver fallback;
    private bool useFallback;

    internal FallbackResolver(IIndexSource source, ISegmentResolver fallback)
    {
        this.source = source;
        this.fallback = fallback;
    }

    int ISegmentResolver.Resolve(IList<TextSegment> segments, string text)
    {
        if (segments.Count == 0)
        {
            int index = source.GetIndex();
            useFallback = index == -1;
            if (!useFallback)
            {
                return index;
            }
            return fallback.Resolve(segments, text);
        }
        // useFallback starts false, so calls with segments made before any empty-segment call
        // return 0.
        if (!useFallback)
        {
            return 0;
        }
        return fallback.Resolve(segments, text);
    }
}
