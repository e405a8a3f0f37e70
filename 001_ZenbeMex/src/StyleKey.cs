/// <summary>
/// Equals compares only Value and Color and rejects every other type; index is neither compared nor
/// copied, so a copy has index 0 and a new ColorValue built from azhd().
/// </summary>
internal sealed class StyleKey {
    private int index;
    internal ColorValue Color;
    internal int Value;
    internal StyleKey() {
    }
    internal StyleKey(StyleKey other) {
        Color = new ColorValue(other.Color.azhd());
        Value = other.Value;
    }
    public override bool Equals(object obj) {
        if (obj == null || obj.GetType() != typeof(StyleKey)) {
            return false;
        }
        StyleKey other = (StyleKey)obj;
        return Value == other.Value && Color.Equals(other.Color);
    }
    internal int GetIndex() {
        return index;
    }
    internal void SetIndex(int value) {
        index = value;
    }
}
