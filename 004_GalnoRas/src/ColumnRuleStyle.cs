using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// This property specifies the style of the rule drawn between the columns in a multi-column layout.
/// </summary>
/// <remarks>
/// See details about the css properties at the <see href="https://www.w3.org/TR/css-multicol-1/#column-rule-style">'column-rule-style' specification</see>.
/// </remarks>
internal struct ColumnRuleStyle : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<ColumnRuleStyle> {
    public const string Name = "column-rule-style";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;
    private ColumnRuleStyle(byte code) {
        this.code = code;
    }
    /// <summary>
    /// No border. Color and width are ignored.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle None = FromStyle(BorderStyle4.avof);
    /// <summary>
    /// The property takes the value of its parent element.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle Inherit = new ColumnRuleStyle(10);
    /// <summary>
    /// Represents the value of initial for this enumeration.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle Initial = new ColumnRuleStyle(11);
    /// <summary>
    /// Represents the value of unset for this enumeration.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle Unset = new ColumnRuleStyle(12);
    [SpecialName]
    public string Version() {
        return Name;
    }
    [SpecialName]
    public bool IsDeprecated() {
        return false;
    }
    [SpecialName]
    public ValueKind Origin() {
        return default(ValueKind);
    }
    [SpecialName]
    public bool HashKey() {
        // This is true only for code 0, which default(ColumnRuleStyle) also holds.
        return code == 0;
    }
    [SpecialName]
    public bool IsStable() {
        // This is true for inherit, initial and unset, and for any code above 12.
        return code > 9;
    }
    public bool IsStyleDefined() {
        // A byte is never negative, so only the upper bound decides.
        if (code >= 0) {
            return code <= 9;
        }
        return false;
    }
    public BorderStyle4 AsStyle() {
        if (IsStyleDefined()) {
            return BorderStyle4.FromValue(code);
        }
        // Inherit, initial and unset have no border style, so this throws for them.
        throw new System.InvalidOperationException("Current value is not a style-defined");
    }
    [SpecialName]
    public string Revision() {
        if ((code >= 0) && (code <= 9)) {
            return BorderStyle4.FromValue(code).ToCssName();
        }
        if (code == 10) {
            return "inherit";
        }
        if (code == 11) {
            return "initial";
        }
        if (code == 12) {
            return "unset";
        }
        // Any code above 12 throws here and also in both text serializers below.
        throw new System.InvalidOperationException(string.Format("Unexpected value \'{0}\' has occurred", code));
    }
    public string __n8d0bb5cffad157a9be152011(FormatOptions options) {
        // The output is the property name plus Revision(), so it throws for the same codes.
        return CssWriter.vqd(Name, Revision(), options);
    }
    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer) {
        CssWriter.vqd(Name, Revision(), options, writer);
    }
    public bool Equals(ColumnRuleStyle other) {
        return code == other.code;
    }
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) {
        // The argument is boxed through Equals(object), so only a ColumnRuleStyle with the same
        // code counts as equal.
        return Equals((object)other);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (!(obj is ColumnRuleStyle)) {
            return false;
        }
        return Equals((ColumnRuleStyle)obj);
    }
    public override int GetHashCode() {
        // The hash comes from code alone, which keeps it consistent with equality.
        return code.GetHashCode();
    }
    public static bool operator ==(ColumnRuleStyle left, ColumnRuleStyle right) {
        return left.code == right.code;
    }
    public static bool operator !=(ColumnRuleStyle left, ColumnRuleStyle right) {
        return !(left.code == right.code);
    }
    ///<summary>
    /// Provides a conversion from enumeration instance to a value of the property.
    ///</summary>
    ///<param name="style">
    /// A value of <see cref="BorderStyle4"/> that represents the individual value of this structure.
    ///</param>
    public static ColumnRuleStyle FromStyle(BorderStyle4 style) {
        // BorderStyle4 values must stay within 0–9, or IsStyleDefined and Revision reject them.
        return new ColumnRuleStyle(style.GetValue());
    }
}
