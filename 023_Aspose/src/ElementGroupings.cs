using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Groups layers and collects their points.
/// </summary>
internal static class ElementGroupings
{
    /// <summary>
    /// Splits a sequence of records into runs of consecutive <see cref="Layer"/> items.
    /// </summary>
    /// <param name="records">The records.</param>
    /// <returns>The list of layer lists.</returns>
    public static List<List<Layer>> GroupLayers(IEnumerable<DataRecord> records)
    {
        if (records == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596811081));
        }

        var groups = new List<List<Layer>>();

        var current = new List<Layer>();

        foreach (var record in records)
        {
            var layer = record as Layer;
            if (layer != null)
            {
                current.Add(layer);
            }
            else
            {
                if (current.Count > 0)
                {
                    groups.Add(current);
                    current = new List<Layer>();
                }
            }
        }

        // flush the remaining layers
        if (current.Count > 0)
        {
            groups.Add(current);
        }

        return groups;
    }

    /// <summary>
    /// Collects the points of the layers into one array.
    /// </summary>
    /// <param name="layers">The layers.</param>
    /// <returns>An array of points.</returns>
    public static ControlPoint[] FlattenToArray(IEnumerable<Layer> layers)
    {
        if (layers == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596810940));
        }

        var points = new List<ControlPoint>();

        foreach (var layer in layers)
        {
            points.AddRange(layer.d());
        }

        if (points.Count > 1)
        {
            points.Insert(0, points[points.Count - 1]);
            points.Insert(0, points[points.Count - 2]);
        }

        return points.ToArray();
    }
}
