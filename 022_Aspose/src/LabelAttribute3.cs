/*
 * Attribute carrying an optional label text; ToString returns that text, or the base Attribute
 * string when the text is null or empty.
 */
using System;

internal sealed class LabelAttribute3 : Attribute {
    private readonly string text;
    public LabelAttribute3() {
        text = null;
    }
    public LabelAttribute3(string label) {
        text = label;
    }
    public string Text() {
        return text;
    }
    public override string ToString() {
        if (string.IsNullOrEmpty(text)) {
            return base.ToString();
        }
        return text;
    }
}
