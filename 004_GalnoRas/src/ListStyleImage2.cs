/*
 * Represents a CSS list-style-image value as a kind code plus an optional image resource. Kind 0
 * means none, 1 an image, and 2 to 4 the global keywords inherit, initial and unset, which exist
 * as shared static instances. WriteCss serializes the declaration either as a keyword or as
 * url(...) holding a base64 data URI or a prefixed file name, and ToCssString captures that same
 * output as a string. Equality compares the kind and the image reference.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Resources.Images;

internal sealed class ListStyleImage2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ListStyleImage2>
{
    public const string Name = "list-style-image";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IImageResource image;

    private ListStyleImage2(byte kind)
    {
        this.kind = kind;
    }

    private ListStyleImage2(IImageResource image)
    {
        // A null image gives a none value rather than an image value with no resource.
        if (image == null)
        {
            kind = 0;
            return;
        }

        kind = 1;
        this.image = image;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleImage2 Inherit = new ListStyleImage2((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleImage2 Initial = new ListStyleImage2((byte)3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ListStyleImage2 Unset = new ListStyleImage2((byte)4);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return true;
    }

    public CssValueKind GetValueKind()
    {
        return default(CssValueKind);
    }

    public bool IsNone()
    {
        return kind == 0;
    }

    public bool IsGlobalKeyword()
    {
        if (kind < 2)
        {
            return false;
        }

        // Kinds 2, 3 and 4 count as global keywords; 0 and 1 do not.
        return kind <= 4;
    }

    public IImageResource GetImage()
    {
        if (kind == 0)
        {
            return null;
        }

        return image;
    }

    /// <summary>
    /// Setting null switches to none and clears the image, so kind 1 always comes with a non-null
    /// image.
    /// </summary>
    public void SetImage(IImageResource value)
    {
        if (value == null)
        {
            kind = 0;
            image = null;
            return;
        }

        kind = 1;
        image = value;
    }

    public string GetKeywordText()
    {
        switch (kind)
        {
            case 0:
                return "none";
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
            case 1:
                // Unlike WriteCss, this form always uses double quotes and no prefix.
                return string.Format("url(\"{0}\")", image.FilenameWithExtension);
        }

        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }

    public string ToCssString(IStringAttributes attributes)
    {
        StringBuilder builder = new StringBuilder();
        using (StringWriter writer = new StringWriter(builder))
        {
            WriteCss(attributes, writer);
        }

        return builder.ToString();
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        // With GetIsPreserved true each declaration starts with a tab and ends with a line break.
        if (attributes.GetIsPreserved())
        {
            writer.Write('\t');
        }

        writer.Write(Name);
        writer.Write(": ");
        // For example, a none value without preservation writes "list-style-image: none; ".
        if (IsNone() || IsGlobalKeyword())
        {
            writer.Write(GetKeywordText());
            writer.Write("; ");
            if (attributes.GetIsPreserved())
            {
                writer.WriteLine();
            }

            return;
        }

        writer.Write("url(");
        writer.Write((char)attributes.GetClosingQuote());
        // When GetIsBold is true the image's MIME code and TextContent go inline as a data URI
        // instead of a file reference.
        if (attributes.GetIsBold())
        {
            writer.Write("data:");
            ImageType type = image.Type;
            writer.Write(type.MimeCode);
            writer.Write(";base64,");
            writer.Write(image.TextContent);
        }
        else
        {
            string prefix;
            // When bxfi reports true for this attribute value no prefix is written; otherwise it
            // goes directly before the file name, so prefix "img/" and file "a.png" with a
            // double-quote closing quote give url("img/a.png").
            if (TextDirectionAlt.bxfi(attributes.__n332e63300bfee589e143a8a4()))
            {
                prefix = string.Empty;
            }
            else
            {
                prefix = attributes.__n332e63300bfee589e143a8a4();
            }

            writer.Write(prefix);
            writer.Write(image.FilenameWithExtension);
        }

        writer.Write((char)attributes.GetClosingQuote());
        writer.Write(")");
        writer.Write("; ");
        if (attributes.GetIsPreserved())
        {
            writer.WriteLine();
        }
    }

    private static bool AreEqual(ListStyleImage2 first, ListStyleImage2 second)
    {
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        if (ReferenceEquals(second, null))
        {
            return false;
        }

        if (ReferenceEquals(first, null))
        {
            return false;
        }

        // Images are compared by reference, so two separate resources for the same file are
        // unequal.
        return first.kind == second.kind && ReferenceEquals(first.image, second.image);
    }

    public bool Equals(ListStyleImage2 other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Casting to object routes the call through the object Equals override, which gives false
        // for any other IValueItem type.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        var other = obj as ListStyleImage2;
        return AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Uses the identity hash of the image to stay consistent with the reference comparison; a
        // null image hashes as 0, so every none value hashes to 0.
        return (kind * 397) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(image);
    }

    public static bool operator ==(ListStyleImage2 first, ListStyleImage2 second)
    {
        return AreEqual(first, second);
    }

    public static bool operator !=(ListStyleImage2 first, ListStyleImage2 second)
    {
        return !AreEqual(first, second);
    }

    public static ListStyleImage2 None()
    {
        return new ListStyleImage2((byte)0);
    }

    public static ListStyleImage2 FromImage(IImageResource image)
    {
        return new ListStyleImage2(image);
    }
}
