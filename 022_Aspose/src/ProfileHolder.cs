/// <summary>
/// Holds a primary mapping and a secondary palette as two independent references with plain getters
/// and setters; either may be null, and nothing is checked.
/// </summary>
internal sealed class ProfileHolder {
    private StringItem primaryMapping;
    private NodeBase secondaryPalette;
    public ProfileHolder() {
    }
    public StringItem GetPrimaryMapping() {
        return primaryMapping;
    }
    public void SetPrimaryMapping(StringItem value) {
        primaryMapping = value;
    }
    public NodeBase GetSecondaryPalette() {
        return secondaryPalette;
    }
    public void SetSecondaryPalette(NodeBase value) {
        secondaryPalette = value;
    }
}
