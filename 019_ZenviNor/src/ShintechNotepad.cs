using System;
using System.Collections.Generic;

/// <summary>
/// Maps an outer key to inner entries keyed by their GetId().
/// </summary>
internal sealed class NestedKeyedMap : System.Collections.Generic.Dictionary<uint, System.Collections.Generic.Dictionary<uint, Span3>> {
    /// <summary>
    /// Creates the inner map on first use. A second entry with the same id under the same key is
    /// ignored, and the first one stays.
    /// </summary>
    public void AddEntry(uint key, Span3 entry) {
        if (!ContainsKey(key)) {
            base[key] = new System.Collections.Generic.Dictionary<uint, Span3>();
        }

        System.Collections.Generic.Dictionary<uint, Span3> entries = base[key];

        if (!entries.ContainsKey(entry.GetId())) {
            entries.Add(entry.GetId(), entry);
        }
    }

    /// <summary>
    /// A null source does nothing. Keys that already exist merge entry by entry, first entry wins.
    /// </summary>
    public void MergeFrom(NestedKeyedMap other) {
        if (other == null) {
            return;
        }

        foreach (System.Collections.Generic.KeyValuePair<uint, System.Collections.Generic.Dictionary<uint, Span3>> pair in other) {
            if (ContainsKey(pair.Key)) {
                foreach (System.Collections.Generic.KeyValuePair<uint, Span3> entry in pair.Value) {
                    AddEntry(pair.Key, entry.Value);
                }
            } else {
                // An outer key new to this map takes the other map's inner dictionary by
                // reference, so later changes through either map show in both.
                Add(pair.Key, pair.Value);
            }
        }
    }
}

[System.Serializable]
internal sealed class TensionCurve : PolylineShape {
    private float tension;

    /// <summary>
    /// Initializes a new instance of the <see cref="TensionCurve" /> class.
    /// </summary>
    public TensionCurve() {
        // The default tension is 0.5 when no points are given.
        tension = 0.5f;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TensionCurve"/> class.
    /// </summary>
    /// <param name="points">
    /// The points.
    /// </param>
    /// <param name="tension">
    /// The tension.
    /// </param>
    public TensionCurve(ZenviNor.PointF[] points, float tension, bool closed) : base(points, closed) {
        this.tension = tension;
    }

    /// <summary>
    /// Gets the interpolation tension.
    /// </summary>
    public float GetTension() {
        return tension;
    }

    /// <summary>
    /// Sets the interpolation tension.
    /// </summary>
    public void SetTension(float value) {
        tension = value;
    }
}
