/// <summary>
/// Reads width and height from a stream of JSON keys, stopping at the first key it does not know
/// and rewinding so the caller reads that key next; keys that are absent leave 0.
/// </summary>
internal sealed class SizeHints {
    private int width;
    private int height;
    public SizeHints() {
    }
    internal static SizeHints Parse(JsonReader reader) {
        SizeHints hints = new SizeHints();
        // The loop ends on a null key; a repeated key overwrites the earlier value.
        for (string key = reader.ReadString(); key != null; key = reader.ReadString()) {
            if (key == StringTable2.Lookup(-2076744557)) {
                hints.SetWidth(reader.ReadIntField());
            } else if (key == StringTable2.Lookup(-2076744576)) {
                hints.SetHeight(reader.ReadIntField());
            } else {
                reader.Rewind();
                return hints;
            }
        }
        return hints;
    }
    internal int GetWidth() {
        return width;
    }
    private void SetWidth(int value) {
        width = value;
    }
    internal int GetHeight() {
        return height;
    }
    private void SetHeight(int value) {
        height = value;
    }
}
