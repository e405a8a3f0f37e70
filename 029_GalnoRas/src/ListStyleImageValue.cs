using System;

internal sealed class ListStyleImageValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ListStyleImageValue>
{
    /// <summary>The CSS property name.</summary>
    public const string Name = "list-style-image";

    byte type;
    ImageReference img;

    ListStyleImageValue(byte type)
    {
        this.type = type;
    }

    ListStyleImageValue(ImageReference img)
    {
        if (img == null)
        {
            type = 0;
            return;
        }

        type = 1;
        this.img = img;
    }

    public static readonly ListStyleImageValue Initial = new ListStyleImageValue(2);

    public static readonly ListStyleImageValue Inherit = new ListStyleImageValue(3);

    public static readonly ListStyleImageValue Unset = new ListStyleImageValue(4);

    /// <summary>The CSS property name.</summary>
    public string CssName => Name;

    public bool HasContent => true;

    public ValueKind2 ValueKind => ValueKind2.Longhand;

    /// <summary>Indicates whether none has been selected.</summary>
    public bool IsNone => type == 0;

    /// <summary>Indicates whether a keyword value has been selected.</summary>
    public bool IsDefined => type >= 2 && type <= 4;

    public ImageReference GetImage()
    {
        if (type == 0)
        {
            return null;
        }

        return img;
    }

    public void SetImage(ImageReference value)
    {
        if (value == null)
        {
            type = 0;
            img = null;
            return;
        }

        type = 1;
        img = value;
    }

    public string CssValue
    {
        get
        {
            switch (type)
            {
                case 0:
                    return StringTable.Lookup(678501645);
                case 2:
                    return StringTable.Lookup(678468093);
                case 3:
                    return StringTable.Lookup(678468047);
                case 4:
                    return StringTable.Lookup(678467897);
                case 1:
                    return string.Format(StringTable.Lookup(678582333), img.Url);
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), type));
            }
        }
    }

    public string Serialize(LayoutState state)
    {
        var builder = new System.Text.StringBuilder();
        using var writer = new System.IO.StringWriter(builder);
        Serialize(state, writer);
        return builder.ToString();
    }

    public void Serialize(LayoutState state, System.IO.TextWriter writer)
    {
        if (state.GetIsCompact())
        {
            writer.Write('\t');
        }

        writer.Write(Name);
        writer.Write(": ");

        if (IsNone || IsDefined)
        {
            writer.Write(CssValue);
            writer.Write(StringTable.Lookup(678561324));

            if (state.GetIsCompact())
            {
                writer.WriteLine();
            }

            return;
        }

        writer.Write("url(");
        writer.Write((char)state.GetCachedFormat());
        var reference = state.GetHeaderLayout().FormatUrl(img);
        writer.Write(reference);
        writer.Write((char)state.GetCachedFormat());
        writer.Write(')');
        writer.Write(StringTable.Lookup(678561324));

        if (state.GetIsCompact())
        {
            writer.WriteLine();
        }
    }

    /// <summary>Checks if the one is equal to the other.</summary>
    /// <param name="a">The left value.</param>
    /// <param name="b">The right value.</param>
    /// <returns>True if both properties are equal, otherwise false.</returns>
    static bool Equality(ListStyleImageValue a, ListStyleImageValue b)
    {
        if (object.ReferenceEquals(a, b))
        {
            return true;
        }

        if (object.ReferenceEquals(b, null))
        {
            return false;
        }

        if (object.ReferenceEquals(a, null))
        {
            return false;
        }

        return a.type == b.type && object.ReferenceEquals(a.img, b.img);
    }

    /// <summary>Determines whether the specified value is equal to this property.</summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>True if the specified object is equal to this property.</returns>
    public bool Equals(ListStyleImageValue other) => Equality(this, other);

    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);

    /// <summary>Determines whether the specified object is equal to the current object, using strict equality.</summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>True if the specified object is equal to the current object, otherwise false.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        var other = obj as ListStyleImageValue;
        return Equality(this, other);
    }

    /// <summary>Returns a hash code consistent with the equality of this property.</summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        return (type * 397) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(img);
    }

    /// <summary>Checks the equivalence of the given properties.</summary>
    /// <param name="a">The left value.</param>
    /// <param name="b">The right value.</param>
    /// <returns>True if both are equal, otherwise false.</returns>
    public static bool operator ==(ListStyleImageValue a, ListStyleImageValue b) => Equality(a, b);

    /// <summary>Checks the in-equivalence of the given properties.</summary>
    /// <param name="a">The left value.</param>
    /// <param name="b">The right value.</param>
    /// <returns>True if both have different values, otherwise false.</returns>
    public static bool operator !=(ListStyleImageValue a, ListStyleImageValue b) => !Equality(a, b);

    /// <summary>Lets the argument for the image to none.</summary>
    /// <returns>The property.</returns>
    public static ListStyleImageValue CreateNone()
    {
        return new ListStyleImageValue(0);
    }

    /// <summary>Lets the argument for the given image.</summary>
    /// <returns>The property.</returns>
    public static ListStyleImageValue CreateImage(ImageReference image)
    {
        return new ListStyleImageValue(image);
    }
}
