/*
 * Holds exactly two ByteTokens, made from strings, from an argument list of two items, or parsed
 * from a source stream. Encode writes them out as a ValueCollection2, first token then second.
 */
using System;
internal sealed class ValuePair7 : NodeBase2 {
    private ByteToken first;
    private ByteToken second;
    private ValuePair7(ArgumentList items) {
        int count = items.Count;
        // Any other item count throws an ArgumentException whose message ends with the actual
        // count, for example 3.
        if (count != 2) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077943467));
        }
        first = ByteToken.FromObject(items[0]);
        second = ByteToken.FromObject(items[1]);
    }
    public ValuePair7(string firstText, string secondText) {
        first = new ByteToken(firstText);
        second = new ByteToken(secondText);
    }
    /// <summary>
    /// Null gives null, and an existing pair is returned as the same instance. Anything else goes
    /// through ArgumentList.FromObject and the two-item check.
    /// </summary>
    public static ValuePair7 FromObject(object value) {
        if (value == null) {
            return null;
        }
        ValuePair7 pair = value as ValuePair7;
        if (pair != null) {
            return pair;
        }
        return new ValuePair7(ArgumentList.FromObject(value));
    }
    public static ValuePair7 FromSource(SourceStream source, bool explicitTag) {
        return new ValuePair7(ArgumentList.FromSource(source, explicitTag));
    }
    /// <summary>
    /// Unlike FromObject, a null argument throws here. Null is returned only when
    /// ArgumentList.FromObject gives no list.
    /// </summary>
    public static ValuePair7 FromValue(NodeBase2 value) {
        if (value == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077943486));
        }
        ValuePair7 pair = value as ValuePair7;
        if (pair != null) {
            return pair;
        }
        ArgumentList items = ArgumentList.FromObject(value);
        if (items != null) {
            return new ValuePair7(items);
        }
        return null;
    }
    /// <summary>
    /// Works like FromSource, except that ArgumentList.FromSourceUnchecked does the parsing.
    /// </summary>
    public static ValuePair7 FromSourceUnchecked(SourceStream source, bool explicitTag) {
        return new ValuePair7(ArgumentList.FromSourceUnchecked(source, explicitTag));
    }
    public string FirstText() {
        return first.GetText();
    }
    public string SecondText() {
        return second.GetText();
    }
    public override AsnObject Encode() {
        return new ValueCollection2(first, second);
    }
}
