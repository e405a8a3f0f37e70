/*
 * Models the CSS float property as a byte-backed value. Bytes 0–2 are none, left and right, and
 * bytes 3–5 are the CSS-wide keywords inherit, initial and unset. GetKeyword maps the byte to its
 * keyword text, which ToCssString and WriteCss pass to HtmlSerializer together with the property
 * name. Equality and hashing go by the byte alone. TryFromKeyword parses only none, left and
 * right, ignoring case, so the CSS-wide keywords are never produced from text through it.
 */
using System;
using System.IO;

internal struct FloatKeyword : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<FloatKeyword> {
    public const string Name = "float";

    /// <summary>
    /// This is the only state. The private constructor limits values to the six static instances,
    /// though default(FloatKeyword) also holds 0 and equals None.
    /// </summary>
    private readonly byte value;

    private FloatKeyword(byte value) {
        this.value = value;
    }

    public static readonly FloatKeyword None = new FloatKeyword(0);

    public static readonly FloatKeyword Left = new FloatKeyword(1);

    public static readonly FloatKeyword Right = new FloatKeyword(2);

    public static readonly FloatKeyword Inherit = new FloatKeyword(3);

    public static readonly FloatKeyword Initial = new FloatKeyword(4);

    public static readonly FloatKeyword Unset = new FloatKeyword(5);

    public string PropertyName() {
        return Name;
    }

    public bool IsValid() {
        return false;
    }

    public CssValueKind GetValueKind() {
        return default(CssValueKind);
    }

    public bool IsDefault() {
        return value == 0;
    }

    /// <summary>
    /// True only for bytes 3, 4 and 5, which are inherit, initial and unset.
    /// </summary>
    public bool IsCommonlyAllowed() {
        if (value >= 3) {
            return value <= 5;
        }
        return false;
    }

    public string GetKeyword() {
        switch (value) {
            default:
            // Not reached through the six named instances; it guards any other byte.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
            case 0:
            return "none";
            case 1:
            return "left";
            case 2:
            return "right";
            case 3:
            return "inherit";
            case 4:
            return "initial";
            case 5:
            return "unset";
        }
    }

    public string ToCssString(IStringAttributes attributes) {
        return HtmlSerializer.FormatCssDeclaration(Name, GetKeyword(), attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer) {
        HtmlSerializer.WriteCssDeclaration(Name, GetKeyword(), attributes, writer);
    }

    public bool Equals(FloatKeyword other) {
        return value == other.value;
    }

    /// <summary>
    /// Boxes other and defers to Equals(object), so any IValueItem that is not a FloatKeyword
    /// compares unequal.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) {
        return Equals((object)other);
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is FloatKeyword)) {
            return false;
        }
        return Equals((FloatKeyword)obj);
    }

    public override int GetHashCode() {
        return value.GetHashCode();
    }

    public static bool operator ==(FloatKeyword a, FloatKeyword b) {
        return a.Equals(b);
    }

    public static bool operator !=(FloatKeyword a, FloatKeyword b) {
        return !a.Equals(b);
    }

    public static FloatKeyword? TryFromKeyword(string keyword) {
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
            return None;
        }
        if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
            return Left;
        }
        if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
            return Right;
        }
        // Returns null for any other text, including a null keyword and the CSS-wide keywords.
        return null;
    }
}
