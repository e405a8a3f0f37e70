/// <summary>
/// Pairs a fixed name with a replaceable list of CadEntityValue items. The constructor starts with
/// an empty list, and SetLayers accepts any list, including null, which GetLayers then returns.
/// </summary>
[LabelAttribute]
internal sealed class NamedLayerSet {
    private readonly string layerName;
    private System.Collections.Generic.List<CadEntityValue> layers;

    public NamedLayerSet(string name) {
        this.SetLayers(new System.Collections.Generic.List<CadEntityValue>());
        this.layerName = name;
    }

    public System.Collections.Generic.List<CadEntityValue> GetLayers() {
        return this.layers;
    }

    public void SetLayers(System.Collections.Generic.List<CadEntityValue> value) {
        this.layers = value;
    }

    public string GetLayerName() {
        return this.layerName;
    }
}
