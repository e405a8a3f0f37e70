/*
 * A text-valued TypedValue that compares by ordinal text against TextValueKey, StringValue2 and
 * TextValue3 values, and exposes its length as a NumericValue2 transform.
 */
using System;

internal sealed class TextValueKey : TypedValue, ITransformProvider {
    private readonly string text;
    /// <summary>
    /// Defaults to an empty string, so the text of a default-built key is never null.
    /// </summary>
    public TextValueKey() {
        text = string.Empty;
    }
    /// <summary>
    /// This constructor accepts null. With null text, GetTransform throws and GetHashCode raises
    /// NullReferenceException.
    /// </summary>
    internal TextValueKey(string a) {
        text = a;
    }
    public TypedValue GetTransform() {
        if (text == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923442593));
        }
        // The transform is the character count; for example, "abc" gives a NumericValue2 of 3.
        return new NumericValue2(text.Length);
    }
    /// <summary>
    /// StringValue2 and TextValue3 are checked before this type, so a key can equal those types by
    /// text. Any other type compares unequal.
    /// </summary>
    public override bool Equals(TypedValue a) {
        if ((object)a is TextValue3) {
            return EqualsText((TextValue3)(object)a);
        }
        if ((object)a is StringValue2) {
            return EqualsText((StringValue2)(object)a);
        }
        TextValueKey b = (object)a as TextValueKey;
        if ((TypedValue)b == (TypedValue)null) {
            return false;
        }
        return GetText() == b.GetText();
    }
    /// <summary>
    /// Throws for types other than the three text-bearing ones.
    /// </summary>
    public override int CompareTo(TypedValue a) {
        string b;
        if ((object)a is TextValueKey) {
            b = ((TextValueKey)(object)a).GetText();
        } else if ((object)a is StringValue2) {
            b = ((StringValue2)(object)a).GetText();
        } else if ((object)a is TextValue3) {
            b = ((TextValue3)(object)a).ToText();
        } else {
            throw new System.Exception(ResourceStrings2.GetString(-923442684));
        }
        // The ordinal comparison is case-sensitive by code unit; for example, "B" sorts before "a"
        // because 0x42 is less than 0x61.
        return string.Compare(GetText(), b, System.StringComparison.Ordinal);
    }
    public override int GetHashCode() {
        return text.GetHashCode();
    }
    internal string GetText() {
        return text;
    }
    internal override string GetStringValue() {
        return GetText();
    }
    internal override TypedValue Copy() {
        return new TextValueKey(GetText());
    }
    protected override string FormatText() {
        // A nonzero type info returns the raw text; otherwise the text is prefixed with a resource
        // string.
        if ((int)GetTypeInfo() != 0) {
            return GetText();
        }
        string c = ResourceStrings2.GetString(-923309299);
        return c + GetText();
    }
    private bool EqualsText(TextValue3 a) {
        if ((TypedValue)a == (TypedValue)null) {
            return false;
        }
        return GetText() == a.ToText();
    }
    private bool EqualsText(StringValue2 a) {
        if ((TypedValue)a == (TypedValue)null) {
            return false;
        }
        return GetText() == a.GetText();
    }
}
