using System.Collections.Generic;
using GalnoRas.Parser.Data;

/// <summary>
/// Filtering applies only while unlicensed. Null input, or any licensed state, returns the same
/// sequence unchanged instead of a new list.
/// </summary>
static class ChunkHelpers
{
    // removes null areas and areas placed on pages beyond the allowed limit
    public static IEnumerable<T> FilterPageAreas<T>(IEnumerable<T> areas) where T : PageArea
    {
        if (areas == null || CapacityLimits.IsLicensed()) return areas;

        List<T> pageAreas = new List<T>();
        foreach (T area in areas)
        {
            if (area == null) continue;
            // Areas without a page are always kept. Only paged areas are tested against the page
            // limit.
            if (area.Page == null || CapacityLimits.IsUnderPaddedSize(area.Page.Index)) pageAreas.Add(area);
        }
        return pageAreas;
    }
}
