/*
 * Holds a CSS background-color value as a small immutable struct. A kind byte chooses between a
 * concrete ARGB color (kind 0) and the keywords currentColor, inherit, initial and unset (kinds
 * 1–4); the color field only carries meaning for kind 0. Revision turns the value into its CSS
 * text, and Serialize hands that text to CssWriter together with the property name. FromColor
 * builds values from plain colors or from border colors.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Viewer.Drawing;

#region BackgroundColor2

internal struct BackgroundColor2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BackgroundColor2>
{
    public const string Name = "background-color";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Argb32Color color;

    private BackgroundColor2(byte kind)
    {
        this.kind = kind;
        this.color = Argb32Color.Empty;
    }

    private BackgroundColor2(Argb32Color color)
    {
        this.kind = 0;
        this.color = color;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColor2 Color = new BackgroundColor2((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColor2 CurrentColor = new BackgroundColor2((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColor2 Inherit = new BackgroundColor2((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColor2 Initial = new BackgroundColor2((byte)3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundColor2 Unset = new BackgroundColor2((byte)4);

    [SpecialName]
    public string Version()
    {
        return Name;
    }

    [SpecialName]
    public bool IsDeprecated()
    {
        return false;
    }

    [SpecialName]
    public ValueKind Origin()
    {
        return ValueKind.BackgroundColor;
    }

    [SpecialName]
    public bool HashKey()
    {
        // True only for a kind 0 value whose color reports the empty state, the same case that
        // Revision writes as transparent.
        return this.kind == 0 && this.color.GetEmptyState();
    }

    [SpecialName]
    public bool IsStable()
    {
        // Kinds 2, 3 and 4 (inherit, initial, unset) count as stable; Color and CurrentColor do
        // not.
        return this.kind >= 2 && this.kind <= 4;
    }

    public Argb32Color GetColor()
    {
        // Keyword kinds have no color of their own, so CurrentColor throws here instead of
        // returning the empty color its constructor stored.
        if (this.kind != 0)
        {
            throw new InvalidOperationException("Current value is not a color-defined");
        }

        return this.color;
    }

    public BorderColor GetKeyword()
    {
        if (this.IsStable())
        {
            throw new InvalidOperationException("Current value is in Global state");
        }

        // Stable kinds were rejected above, so only kinds 0 and 1 remain; kind 1 maps to the
        // BorderColor keyword and kind 0 converts its stored color.
        if (this.kind == 1)
        {
            return BorderColor.CurrentColor;
        }

        return (BorderColor)this.color;
    }

    [SpecialName]
    public string Revision()
    {
        switch (this.kind)
        {
            case 0:
                // An empty color is written as the transparent keyword. Otherwise a fully opaque
                // color uses the ToRGB form and one with partial alpha uses ToRGBA.
                if (this.color.GetEmptyState())
                {
                    return "transparent";
                }

                if (this.color.IsFullyOpaque)
                {
                    return this.color.ToRGB();
                }

                return this.color.ToRGBA();
            case 1:
                return "currentColor";
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
        }

        // Reached only for a kind outside 0–4.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.kind));
    }

    public string Serialize(FormatOptions options)
    {
        return CssWriter.WriteProperty(Name, this.Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.WriteProperty(Name, this.Revision(), options, writer);
    }

    public bool Equals(BackgroundColor2 other)
    {
        return this.kind == other.kind && this.color == other.color;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through the object override, so an IVersionedItem of any other type compares
        // unequal.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }

        if (obj is BackgroundColor2)
        {
            return this.Equals((BackgroundColor2)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Combines the kind and color hashes; values that are equal under Equals share both
        // fields, so they get the same hash.
        return (this.kind.GetHashCode() * 397) ^ this.color.GetHashCode();
    }

    public static bool operator ==(BackgroundColor2 left, BackgroundColor2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(BackgroundColor2 left, BackgroundColor2 right)
    {
        return !left.Equals(right);
    }

    public static BackgroundColor2 FromColor(Argb32Color color)
    {
        return new BackgroundColor2(color);
    }

    public static BackgroundColor2 FromColor(BorderColor borderColor)
    {
        // A border color of currentColor maps to the shared CurrentColor keyword value; any other
        // border color becomes a kind 0 value holding its color.
        if (borderColor.IsCurrentColor())
        {
            return CurrentColor;
        }

        return new BackgroundColor2(borderColor.GetColor());
    }
}

#endregion
