/*
 * Models a border-left shorthand as three parts (a style, a width and a color) and writes them out
 * as one CSS value. The parameterless constructor starts from a none style, a thin width and the
 * default color. The setters reject any part that carries a keyword, so the fields hold only
 * concrete values. GetCssValue joins the three parts through a format string, and both Serialize
 * overloads pass that text to MarkupWriter under the name from GetName. Equality and hashing use
 * all three parts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class BorderLeftDeclaration : ITextNode, IEquatable<ITextNode>, IEquatable<BorderLeftDeclaration>, ITextSerializer
{
    public const string Name = "border-left";
    private BorderLeftStyle style;
    private BorderLeftWidth width;
    private BorderColor2 color;

    public BorderLeftDeclaration()
    {
        this.style = BorderLeftStyle.FromStandard(BorderStyle2.None);
        this.width = BorderLeftWidth.Thin;
        this.color = BorderColor2.Default;
    }

    public BorderLeftDeclaration(BorderLeftStyle style, BorderLeftWidth width, BorderColor2 color)
    {
        this.style = style;
        this.width = width;
        this.color = color;
    }

    public string GetName() => StringTable.Get(678578644);

    public bool HasContent() => false;

    public ValueKind2 GetKind() => ValueKind2.BorderLeft;

    /// <summary>
    /// True only when all three parts report their initial value; one non-initial part makes the
    /// whole declaration non-initial.
    /// </summary>
    public bool IsInitial() => this.style.IsInitial() && ((CssValue)this.width).IsInitial() && ((CssValueBase)this.color).IsInitial();

    /// <summary>
    /// True only when every one of the three parts carries a keyword.
    /// </summary>
    public bool IsDefault() => this.style.HasKeyword() && ((CssValue)this.width).HasKeyword() && ((CssValueBase)this.color).HasKeyword();

    public BorderLeftStyle GetWidth() => this.style;

    public void SetWidth(BorderLeftStyle value)
    {
        // A style that carries a keyword throws ArgumentException before the field changes, so a
        // failed call keeps the old style.
        if (value.HasKeyword())
            throw new ArgumentException(string.Format(StringTable.Get(678590122), (object)StringTable.Get(678574414)), StringTable.Get(678578490));
        this.style = value;
    }

    public BorderLeftWidth GetStyle() => this.width;

    [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse", Justification = "Argument can have unknown values from untrusted source")]
    public void SetStyle(BorderLeftWidth value)
    {
        if (((CssValue)value).HasKeyword())
            throw new ArgumentException(string.Format(StringTable.Get(678590122), (object)StringTable.Get(678574270)), StringTable.Get(678578487));
        this.width = value;
    }

    public BorderColor2 GetColor() => this.color;

    [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse", Justification = "Value can have unknown values from untrusted source")]
    public void SetColor(BorderColor2 value)
    {
        if (((CssValueBase)value).HasKeyword())
            throw new ArgumentException(string.Format(StringTable.Get(678590122), (object)StringTable.Get(678574318)), StringTable.Get(678578444));
        this.color = value;
    }

    /// <summary>
    /// A standard none style is the only case that returns false; any non-standard style, or any
    /// other standard style, returns true.
    /// </summary>
    public bool HasExplicitWidth() => !this.style.IsStandard() || this.style.ToStandardValue() != BorderStyle2.None;

    public string GetCssValue()
    {
        // The arguments go in the order width, style, color, matching the placeholders of the
        // format string.
        return string.Format(StringTable.Get(678578862), (object)((CssValue)this.width).GetCssValue(), (object)this.style.GetCssValue(), (object)((CssValueBase)this.color).GetCssValue());
    }

    public string Serialize(LayoutState state) => MarkupWriter.RenderTag(StringTable.Get(678578644), this.GetCssValue(), state);

    public void Serialize(LayoutState state, TextWriter writer) => MarkupWriter.WriteTag(StringTable.Get(678578644), this.GetCssValue(), state, writer);

    private static bool AreEqual(BorderLeftDeclaration left, BorderLeftDeclaration right)
    {
        // The reference check comes first and covers two nulls as well as the same instance; after
        // it, a single null makes the pair unequal.
        if ((object)left == (object)right)
            return true;
        if ((object)right == null)
            return false;
        if ((object)left == null)
            return false;
        return left.style == right.style && left.width == right.width && left.color == right.color;
    }

    public bool Equals(BorderLeftDeclaration other) => BorderLeftDeclaration.AreEqual(this, other);

    bool IEquatable<ITextNode>.Equals(ITextNode other) => this.Equals(other);

    /// <summary>
    /// An object of another type becomes null through as, and AreEqual then returns false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        BorderLeftDeclaration other = obj as BorderLeftDeclaration;
        return BorderLeftDeclaration.AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // unchecked lets the multiply-and-add wrap on overflow instead of throwing. For part
        // hashes 1, 2 and 3: (1*31+2)*31+3 = 1026.
        unchecked
        {
            int hash = EqualityComparer<BorderLeftStyle>.Default.GetHashCode(this.style);
            hash = hash * 31 + EqualityComparer<BorderLeftWidth>.Default.GetHashCode(this.width);
            hash = hash * 31 + EqualityComparer<BorderColor2>.Default.GetHashCode(this.color);
            return hash;
        }
    }

    public static bool operator ==(BorderLeftDeclaration left, BorderLeftDeclaration right) => BorderLeftDeclaration.AreEqual(left, right);

    public static bool operator !=(BorderLeftDeclaration left, BorderLeftDeclaration right) => !BorderLeftDeclaration.AreEqual(left, right);
}
