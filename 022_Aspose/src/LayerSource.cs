/// <summary>
/// Answers every index with the one properties object passed in, and reports index 0 for every
/// position.
/// </summary>
internal sealed class LayerSource : IndexedValueMap {
    private CharacterProperties properties;
    public LayerSource(CharacterProperties properties) {
        this.properties = properties;
    }
    public override CharacterProperties GetValueAt(int index) {
        return properties;
    }
    public override int GetIndexAt(int index) {
        return 0;
    }
}
