/*
 * Holds a text-decoration-color value as a discriminator byte plus a colour: 0 is currentColor, 1
 * is an explicit colour, and 2 to 4 are the inherit, initial and unset keywords. The static
 * instances cover each case with an empty colour. The From factories build values from the
 * library's colour types, and ToBrush and GetColor convert back, throwing for cases they cannot
 * represent. Revision turns the value into its CSS text, which both Serialize overloads hand to
 * CssWriter under the property name. Equality and hashing use both the discriminator and the
 * colour.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalnoRas.Viewer.Drawing;

internal struct DecorationColor : IVersionedItem,
                                  ITextSerializer,
                                  IEquatable<IVersionedItem>,
                                  IEquatable<DecorationColor>
{
    public const string Name = "text-decoration-color";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Argb32Color backingColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte backingDiscoriminator;

    private DecorationColor(Argb32Color value, byte discriminator)
    {
        backingColor = value;
        backingDiscoriminator = discriminator;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DecorationColor CurrentColorKeyword = new DecorationColor(Argb32Color.Empty, 0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DecorationColor ColorDefined = new DecorationColor(Argb32Color.Empty, 1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DecorationColor InheritKeyword = new DecorationColor(Argb32Color.Empty, 2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DecorationColor InitialKeyword = new DecorationColor(Argb32Color.Empty, 3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DecorationColor UnsetKeyword = new DecorationColor(Argb32Color.Empty, 4);

    [SpecialName]
    public string Version() => Name;

    [SpecialName]
    public bool IsDeprecated() => false;

    [SpecialName]
    public bool HashKey() => this.backingDiscoriminator == 0;

    [SpecialName]
    public bool IsStable() => this.backingDiscoriminator >= 2 && this.backingDiscoriminator <= 4;

    [SpecialName]
    public ValueKind Origin() => ValueKind.Dynamic;

    /// <summary>
    /// Keywords throw, currentColor maps to BorderColor.None, and any colour-defined value converts
    /// its stored colour, including ColorDefined's empty one.
    /// </summary>
    public BorderColor ToBrush()
    {
        if (this.IsStable())
        {
            throw new InvalidOperationException("Current value is in a Global state");
        }

        if (this.HashKey())
        {
            return BorderColor.None;
        }

        var result = BorderColor.FromArgb32(this.backingColor);

        return result;
    }

    public Argb32Color GetColor()
    {
        // Only discriminator 1 carries a colour, so every keyword throws here, currentColor
        // included.
        if (this.backingDiscoriminator != 1)
        {
            throw new InvalidOperationException("Current value is not a color-defined");
        }

        var result = this.backingColor;

        return result;
    }

    [SpecialName]
    public string Revision()
    {
        // For example, InheritKeyword gives "inherit", while a colour-defined value takes its text
        // from Argb32Color.ToString.
        switch (this.backingDiscoriminator)
        {
            case 0:
                return "currentColor";
            case 1:
                return this.backingColor.ToString();
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
            default:
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.backingDiscoriminator));
        }
    }

    public string Serialize(FormatOptions context)
    {
        return CssWriter.WriteDeclaration(DecorationColor.Name, this.Revision(), context);
    }

    public void Serialize(FormatOptions context, System.IO.TextWriter writer)
    {
        CssWriter.WriteDeclaration(DecorationColor.Name, this.Revision(), context, writer);
    }

    public bool Equals(DecorationColor other)
    {
        // Keyword values all hold Argb32Color.Empty, so they differ only by discriminator;
        // colour-defined values must also have matching colours.
        return this.backingDiscoriminator == other.backingDiscoriminator &&
               this.backingColor == other.backingColor;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes the argument through Equals(object), so only another DecorationColor can compare
        // equal.
        return this.Equals((object)other);
    }

    public override bool Equals(object threshold)
    {
        if (ReferenceEquals(null, threshold))
        {
            return false;
        }

        if (threshold is DecorationColor tmp)
        {
            return this.Equals(tmp);
        }
        else
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (this.backingDiscoriminator.GetHashCode() * 397) ^ this.backingColor.GetHashCode();
        }
    }

    public static bool operator ==(DecorationColor declaration1, DecorationColor declaration2)
    {
        return declaration1.Equals(declaration2);
    }

    public static bool operator !=(DecorationColor declaration1, DecorationColor declaration2)
    {
        return !declaration1.Equals(declaration2);
    }

    public static DecorationColor FromColor(Argb32Color color)
    {
        // An empty colour maps to the shared ColorDefined instance, not to currentColor as in
        // FromBrush.
        if (color.IsEmpty)
        {
            return DecorationColor.ColorDefined;
        }

        var tmp = new DecorationColor(value: color,
                                      discriminator: 1);

        return tmp;
    }

    public static DecorationColor FromBrush(BorderColor color)
    {
        // An empty brush means currentColor; otherwise its ARGB value goes through FromColor.
        if (color.IsEmpty())
        {
            return DecorationColor.CurrentColorKeyword;
        }

        return DecorationColor.FromColor(color.Argb32());
    }

    public static DecorationColor FromDrawingColor(System.Drawing.Color color)
    {
        // As in FromColor, an empty System.Drawing.Color yields ColorDefined; other colours are
        // rebuilt from their R, G, B and A channels.
        if (color.IsEmpty)
        {
            return DecorationColor.ColorDefined;
        }

        var tmp = new DecorationColor(value: Argb32Color.FromRgba(color.R,
                                                                  color.G,
                                                                  color.B,
                                                                  color.A),
                                      discriminator: 1);

        return tmp;
    }
}
