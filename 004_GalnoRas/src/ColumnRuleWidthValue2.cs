/*
 * Represents a CSS column-rule-width value as either a border width (keyword 0) or one of inherit,
 * initial and unset (keywords 1 to 3). Instances are immutable and are built through the static
 * presets, FromPayload or FromLength. Revision turns the value into text, and Serialize passes
 * that text with the property name to CssWriter. Equality and hashing combine both the keyword and
 * the width.
 */
using System;

internal struct ColumnRuleWidthValue2 : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<ColumnRuleWidthValue2>
{
    public const string Name = "column-rule-width";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte keyword;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BorderWidth2 width;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleWidthValue2 Automatic = new ColumnRuleWidthValue2(BorderWidth2.acer);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleWidthValue2 Medium = new ColumnRuleWidthValue2(BorderWidth2.acet);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleWidthValue2 Thin = new ColumnRuleWidthValue2(BorderWidth2.acet);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleWidthValue2 Inherit = new ColumnRuleWidthValue2(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleWidthValue2 Initial = new ColumnRuleWidthValue2(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleWidthValue2 Unset = new ColumnRuleWidthValue2(3);

    /// <summary>
    /// Keyword values all get BorderWidth2.acer as their width, so they differ only by keyword in
    /// Equals and GetHashCode.
    /// </summary>
    private ColumnRuleWidthValue2(byte a)
    {
        this.keyword = a;
        this.width = BorderWidth2.acer;
    }

    private ColumnRuleWidthValue2(BorderWidth2 a)
    {
        this.keyword = 0;
        this.width = a;
    }

    public string Version() => ColumnRuleWidthValue2.Name;
    public bool IsDeprecated() => false;
    public ValueKind Origin() => ValueKind.Length;

    /// <summary>
    /// True only for a width-based value whose width reports IsMedium; keyword values return false.
    /// </summary>
    public bool HashKey()
    {
        if (keyword == 0)
        {
            return this.width.IsMedium();
        }

        return false;
    }

    /// <summary>
    /// True for any of the inherit, initial or unset keywords.
    /// </summary>
    public bool IsStable()
    {
        return this.keyword > 0;
    }

    public bool IsLengthDefined()
    {
        if (keyword == 0)
        {
            return this.width.IsLength();
        }

        return false;
    }

    /// <summary>
    /// Callers should check IsLengthDefined first; keyword values and non-length widths throw
    /// InvalidOperationException.
    /// </summary>
    public CssLength2 GetLength()
    {
        return (!this.IsLengthDefined()) ? 
        throw new System.InvalidOperationException("Current value is not a length-defined")
         : 
        this.width.GetLength();
    }

    public string Revision()
    {
        switch (keyword)
        {
            case 0: return this.width.Describe();
            case 1: return "inherit";
            case 2: return "initial";
            case 3: return "unset";
        }

        // Reached only if keyword is outside 0 to 3; the shown presets use 1 to 3.
        throw new System.InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", keyword));
    }

    public string Serialize(FormatOptions a)
    {
        return     CssWriter.vqd(Name, this.Revision(), a);
    }

    public void Serialize(FormatOptions a, System.IO.TextWriter b)
    {
         CssWriter.vqd(Name, this.Revision(), a, b);
    }

    public bool Equals(ColumnRuleWidthValue2 a)
    {
        if (this.keyword      == a.keyword)
        {
            return this.width      == a.width;
        }

        return false;
    }

    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem a)
    {
        // This resolves to the object overload, so any IVersionedItem that is not a
        // ColumnRuleWidthValue2 compares unequal.
        return this.Equals(a);
    }

    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }

        if (a     is ColumnRuleWidthValue2)
        {
            return this.Equals((ColumnRuleWidthValue2)a);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // The keyword hash is multiplied by 397 before the XOR so that keyword and width don't
        // cancel out; for example, keyword 1 contributes 397 rather than 1.
        int hashCode = keyword      .GetHashCode() * 397;
        BorderWidth2 hashCode1 = width;
        return hashCode ^ hashCode1.GetHashCode();
    }

    public static bool operator ==(ColumnRuleWidthValue2 a, ColumnRuleWidthValue2 b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(ColumnRuleWidthValue2 a, ColumnRuleWidthValue2 b)
    {
        return !a.Equals(b);
    }

    public static ColumnRuleWidthValue2 FromPayload(BorderWidth2 a) => new ColumnRuleWidthValue2(a);

    /// <summary>
    /// Lengths for which aass returns true are rejected with ArgumentOutOfRangeException. Other
    /// lengths are wrapped through BorderWidth2.FromLength with keyword 0.
    /// </summary>
    public static ColumnRuleWidthValue2 FromLength(CssLength2 a)
    {
        return a.aass()  ? 
        throw new System.ArgumentOutOfRangeException("length")
         : 
        new ColumnRuleWidthValue2(BorderWidth2.FromLength(a));
    }

}
