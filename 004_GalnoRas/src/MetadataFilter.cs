/*
 * Returns the metadata unchanged when the list is null or LayoutMath.IsActivated() is true.
 * Otherwise it copies items while LayoutMath.IsWithinWidth accepts the count that would follow,
 * and at the first refusal it appends one evaluation-message item and stops.
 */
using System.Collections.Generic;
using GalnoRas.Parser.Data;

/// <summary>
/// Limits the number of metadata items when the product is not activated.
/// </summary>
internal static class MetadataFilter
{
    public static IEnumerable<MetadataItem> FilterMetadata(IEnumerable<MetadataItem> items)
    {
        if (items == null || LayoutMath.IsActivated())
        {
            return items;
        }

        List<MetadataItem> result = new List<MetadataItem>();
        foreach (MetadataItem item in items)
        {
            if (!LayoutMath.IsWithinWidth(result.Count + 1))
            {
                result.Add(new MetadataItem(EvaluationMessages2.GetEvaluationMessage(), EvaluationMessages2.GetMetadataLimitMessage()));
                return result;
            }

            result.Add(item);
        }
        return result;
    }
}
