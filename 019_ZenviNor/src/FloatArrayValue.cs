/*
 * Holds a float array that is parsed from text, written to a document body and printed back as
 * text. IndexOf skips the first two characters of its input and splits the rest on a separator
 * from the resource table. It parses each token with NumericFormatBase.DefaultFormat. Accept
 * clears a body flag before writing the values, and ToString writes the name string, then the
 * values joined by commas, then a semicolon.
 */
using System.Text;
using ZenviNor;

internal sealed class FloatArrayValue : NumericFormatBase {
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922801014);

    public float[] GetValues() => this.values;

    public void SetValues(float[] newValues) => this.values = newValues;

    public override int IndexOf(string text) {
        // Input of two characters or fewer leaves the earlier values untouched; the method returns
        // 0 in every case.
        if (text.Length > 2) {
            var tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            // The array is sized from the token count before any token is read, so each token gets
            // exactly one slot.
            this.values = new float[tokenizer.CountRemainingTokens()];
            var index = 0;
            while (tokenizer.HasMoreTokens()) {
                this.values[index++] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState state) {
        state.GetBody().SetFlag(false);
        // With no values parsed or set, only the flag is written.
        if (this.values is not null) {
            state.GetBody().WriteValues(this.values);
        }
    }

    public override string ToString() {
        var builder = new StringBuilder(ResourceStrings2.GetString(-922801014));
        // A null or empty array prints just the name followed by ';'.
        if (this.values is not null && this.values.Length > 0) {
            foreach (var value in this.GetValues()) {
                _ = builder.Append(NumericFormatBase.FormatSingle(value, null));
                _ = builder.Append(',');
            }
            // Removes the trailing comma, so two values print as the name, then 'a,b;'.
            builder.Remove(builder.Length - 1, 1);
        }
        builder.Append(';');
        return builder.ToString();
    }

    private float[] values;
}
