/*
 * Models the list-style shorthand as three parts (a type, an image and a position), defaulting to
 * disc, no image and outside. Three presets set every part to inherit, initial or unset.
 * Revision() builds the value text, and Serialize writes a full "list-style: value; " entry by
 * choosing among four cases: HashKey() true, an image URL, a keyword type, or delegating to the
 * type and position serializers. Setters refuse a null type or image and any position whose
 * IsStable() is true. Equality compares the three parts pairwise.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class ListStyleDeclaration : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ListStyleDeclaration>
{
    public const string Name = "list-style";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListStyleType type;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListStyleImage image;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListStylePosition position;

    private ListStyleDeclaration()
    {
        this.type = ListStyleType.FromKeyword(ListStyleType.ListStyleKeyword.Disc);
        this.image = ListStyleImage.CreateNone();
        this.position = ListStylePosition.Outside;
    }

    private ListStyleDeclaration(ListStyleType type, ListStyleImage image, ListStylePosition position)
    {
        this.type = type;
        this.image = image;
        this.position = position;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleDeclaration FirstPreset = new ListStyleDeclaration(ListStyleType.Inherit, ListStyleImage.Inherit, ListStylePosition.Inherit);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleDeclaration SecondPreset = new ListStyleDeclaration(ListStyleType.Initial, ListStyleImage.Initial, ListStylePosition.Initial);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleDeclaration ThirdPreset = new ListStyleDeclaration(ListStyleType.Unset, ListStyleImage.Unset, ListStylePosition.Unset);

    public string Version() => Name;

    /// <summary>
    /// Returns true for every instance, presets included.
    /// </summary>
    public bool IsDeprecated() => true;

    public ValueKind Origin() => ValueKind.None;

    public bool HashKey()
    {
        // True only when all three parts report HashKey(); a null type or image makes it false
        // rather than throwing.
        return this.type != null && this.type.HashKey() && (this.image != null && this.image.HashKey()) && this.position.HashKey();
    }

    public bool IsStable()
    {
        return this.type != null && this.type.IsStable() && (this.image != null && this.image.IsStable()) && this.position.IsStable();
    }

    public ListStyleType StyleType() => this.type;

    public void StyleType(ListStyleType value)
    {
        if (value == null)
            throw new ArgumentNullException("value");
        this.type = value;
    }

    public ListStyleImage ImageValue() => this.image;

    public void ImageValue(ListStyleImage value)
    {
        if (value == null)
            throw new ArgumentNullException("value");
        this.image = value;
    }

    public ListStylePosition PositionValue() => this.position;

    public void PositionValue(ListStylePosition value)
    {
        // Rejects any position for which IsStable() holds; the exception message calls it a Global
        // value.
        if (value.IsStable())
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", (object) "list-style-position"), "value");

        this.position = value;
    }

    public string Revision()
    {
        // When all parts report HashKey(), the type's text alone stands for the whole value.
        if (this.HashKey())
            return this.type.Revision();
        
        // An image URL takes precedence over the type, and the position is appended only when its
        // own HashKey() is false. For example, no URL and such a position give the type's
        // revision, a space, then the position's revision.
        string str = this.image.Url() != null ? this.image.Revision() : this.type.Revision();

        if (!this.position.HashKey())
            str = str + " " + this.position.Revision();

        return str;
    }

    public string Serialize(FormatOptions options)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The writer overload does the work; disposing the StringWriter leaves the builder's
        // contents readable afterwards.
        using (StringWriter stringWriter = new StringWriter(stringBuilder))
            this.Serialize(options, (TextWriter) stringWriter);

        return stringBuilder.ToString();
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        if (this.HashKey())
        {
            // Pretty printing only adds a leading tab and a trailing newline; the "; " separator
            // is written either way.
            if (options.IsPrettyPrinted())
                writer.Write('\t');

            writer.Write("list-style");
            writer.Write(": ");
            writer.Write(this.Revision());
            writer.Write("; ");
            if (options.IsPrettyPrinted())
                writer.WriteLine();
        }
        else if (this.image.Url() != null)
        {
            if (options.IsPrettyPrinted())
                writer.Write('\t');

            writer.Write("list-style");
            writer.Write(": ");
            writer.Write("url(");
            // The URL passes through the options' UrlFormatter and is wrapped in the configured
            // quote character, unlike Revision(), which uses the image's own revision text.
            writer.Write((char) options.QuoteChar());

            string str = options.UrlFormatter().FormatUrl(this.image.Url());

            writer.Write(str);
            writer.Write((char) options.QuoteChar());
            writer.Write(")");
            if (!this.position.HashKey())
                writer.Write(" " + this.position.Revision());

            writer.Write("; ");
            if (options.IsPrettyPrinted())
                writer.WriteLine();
        }
        else if (this.type.IsKeyword())
        {
            if (options.IsPrettyPrinted())
                writer.Write('\t');

            writer.Write("list-style");
            writer.Write(": ");
            writer.Write(this.type.Revision());

            if (!this.position.HashKey())
                writer.Write(" " + this.position.Revision());

            writer.Write("; ");
            if (options.IsPrettyPrinted())
                writer.WriteLine();
        }
        else
        {
            // Non-keyword types write themselves through their own Serialize, with no list-style
            // prefix added here; the position follows only when its HashKey() is false.
            this.type.Serialize(options, writer);

            if (this.position.HashKey())
                return;
            
            this.position.Serialize(options, writer);
        }
    }

    private static bool AreEqual(ListStyleDeclaration a, ListStyleDeclaration b)
    {
        if (a == (object) b)
            return true;
        if (b == null)
            return false;

        return a != null && a.type == b.type && (a.image == b.image && a.position == b.position);
    }

    public bool Equals(ListStyleDeclaration other) => ListStyleDeclaration.AreEqual(this, other);

    /// <summary>
    /// other is typed as IVersionedItem, so this resolves to Equals(object), which casts with as
    /// and yields false for other item types.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => this.Equals(other);

    public override bool Equals(object obj) => obj != null && ListStyleDeclaration.AreEqual(this, obj as ListStyleDeclaration);

    public static bool operator ==(ListStyleDeclaration a, ListStyleDeclaration b) => ListStyleDeclaration.AreEqual(a, b);

    public static bool operator !=(ListStyleDeclaration a, ListStyleDeclaration b) => !ListStyleDeclaration.AreEqual(a, b);

    public static ListStyleDeclaration Create() => new ListStyleDeclaration();
}
