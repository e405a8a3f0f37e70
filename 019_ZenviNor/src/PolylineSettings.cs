/// <summary>
/// Mutable settings bag for a polyline: three lists, five doubles, a flags word, an enabled switch
/// and a label. Each is exposed by a getter and a setter with no validation.
/// </summary>
internal sealed class PolylineSettings {
    /// <summary>
    /// The constructor makes the three lists empty and non-null, but their setters accept any
    /// reference, including null.
    /// </summary>
    private System.Collections.Generic.List<ItemCollection3> segments;
    private System.Collections.Generic.List<HandlerSlot> markers;
    private System.Collections.Generic.List<int> indices;
    /// <summary>
    /// The doubles start at 0 until they are set.
    /// </summary>
    private double tolerance;
    private double spacing;
    private double offset;
    private double weight;
    private double ratio;
    /// <summary>
    /// Flags and enabled start at 0 and false, and the label starts at null.
    /// </summary>
    private ushort flags;
    private bool enabled;
    private string label;
    public PolylineSettings() {
        SetSegments(new System.Collections.Generic.List<ItemCollection3>());
        SetMarkers(new System.Collections.Generic.List<HandlerSlot>());
        SetIndices(new System.Collections.Generic.List<int>());
    }
    /// <summary>
    /// Returns the stored list itself, so adding to it changes these settings.
    /// </summary>
    public System.Collections.Generic.List<ItemCollection3> GetSegments() {
        return segments;
    }
    /// <summary>
    /// Stores the given list without copying, so later changes by the caller show here.
    /// </summary>
    public void SetSegments(System.Collections.Generic.List<ItemCollection3> value) {
        segments = value;
    }
    public System.Collections.Generic.List<HandlerSlot> GetMarkers() {
        return markers;
    }
    public void SetMarkers(System.Collections.Generic.List<HandlerSlot> value) {
        markers = value;
    }
    public System.Collections.Generic.List<int> GetIndices() {
        return indices;
    }
    public void SetIndices(System.Collections.Generic.List<int> value) {
        indices = value;
    }
    public double GetTolerance() {
        return tolerance;
    }
    public void SetTolerance(double value) {
        tolerance = value;
    }
    public double GetSpacing() {
        return spacing;
    }
    public void SetSpacing(double value) {
        spacing = value;
    }
    public double GetOffset() {
        return offset;
    }
    public void SetOffset(double value) {
        offset = value;
    }
    public double GetWeight() {
        return weight;
    }
    public void SetWeight(double value) {
        weight = value;
    }
    public double GetRatio() {
        return ratio;
    }
    public void SetRatio(double value) {
        ratio = value;
    }
    public ushort GetFlags() {
        return flags;
    }
    public void SetFlags(ushort value) {
        flags = value;
    }
    public bool GetEnabled() {
        return enabled;
    }
    public void SetEnabled(bool value) {
        enabled = value;
    }
    public string GetLabel() {
        return label;
    }
    /// <summary>
    /// The label may be set to null or empty, since no check applies.
    /// </summary>
    public void SetLabel(string value) {
        label = value;
    }
}
