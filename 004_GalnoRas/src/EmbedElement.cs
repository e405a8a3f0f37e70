/*
 * Models an HTML embed element whose src, type, width and height live in typed fields, apart from
 * its general attribute collection. ParseEmbed builds an element from parsed attributes, moving
 * these four into the fields and copying the rest. SyncAttributes writes the fields back into the
 * collection, and CloneNode copies the fields plus the other attributes. Blank src or type and
 * zero sizes stand for unset.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

internal sealed class EmbedElement : HtmlElementBase2,
    IFinalizable
{
    public const string TagName = "embed";
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string source;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mimeType;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort height;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort width;
    
    [SpecialName]
    public override string GetTagName() => TagName;

    [SpecialName]
    public override ElementCategory GetContentCategories() => ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded | ElementCategory.Interactive;

    /// <summary>
    /// A field is written back only when it holds a value or the attribute already exists, so an
    /// unset field adds nothing new but does overwrite an attribute that is present; a null source
    /// then passes null for src.
    /// </summary>
    public void SyncAttributes()
    {
        if (source != null || attributes.Contains(@"src"))
        {
            attributes.SetAttribute(@"src", source);
        }

        // A blank type removes an existing type attribute, while a non-blank type is always set,
        // whether or not the attribute existed.
        if (TextDirectionHelper.IsWhiteSpaceOnly(mimeType) && attributes.Contains(@"type"))
        {
            attributes.Remove(@"type");
        }
        else if (!TextDirectionHelper.IsWhiteSpaceOnly(mimeType))
        {
            attributes.SetAttribute(@"type", mimeType);
        }

        // Zero width means unset; if a width attribute exists anyway, it is overwritten with "0".
        if (width > 0 || attributes.Contains(@"width"))
        {
            attributes.SetAttribute(@"width", width.ToString());
        }

        if (height > 0 || attributes.Contains(@"height"))
        {
            attributes.SetAttribute(@"height", height.ToString());
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        var clone = new EmbedElement ();
        clone.source = source;
        clone.mimeType = mimeType;
        clone.height = height;
        clone.width = width;
        // The four field-backed attributes are left out here because the clone carries them in its
        // fields; they reach the clone's collection only through SyncAttributes.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new[] { "src", "type", "width", "height" });
        return clone;
    }

    internal string GetSource() => source;
    
    /// <summary>
    /// Values for which TextDirectionHelper.IsWhiteSpaceOnly is true are stored as null, so the
    /// getter returns null for them.
    /// </summary>
    internal void SetSource (string value) => source = TextDirectionHelper.IsWhiteSpaceOnly(value) ? null : value;
    
    internal string GetMimeType() => mimeType;
    
    internal void SetMimeType (string value) => mimeType = TextDirectionHelper.IsWhiteSpaceOnly(value) ? null : value;
    
    internal ushort GetWidth() => width;
    
    internal void SetWidth (ushort value) => width = value;
    
    internal ushort GetHeight() => height;
    
    internal void SetHeight (ushort value) => height = value;

    internal static EmbedElement ParseEmbed (AttributeCollection2 attributes)
    {
        var embed = new EmbedElement ();

        // Nothing to parse
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
        {
            return embed;
        }

        // Source url
        var src = attributes.GetValue(@"src");
        if (src != null)
        {
            embed.SetSource (src);
        }

        // Source type
        var type = attributes.GetValue(@"type");
        if (type != null)
        {
            embed.SetMimeType (type);
        }

        // Width
        var widthText = attributes.GetValue(@"width");
        // Surrounding spaces are allowed, so " 300 " gives 300; "0", "-5", "70000", "12px" or a
        // missing value fail the check and leave width at 0.
        if (ushort.TryParse(widthText, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var uint16Width) &&  uint16Width > 0)
        {
            embed.SetWidth (uint16Width);
        }

        // Height
        var heightText = attributes.GetValue(@"height");
        if (ushort.TryParse(heightText, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out var uint16Height) && uint16Height > 0)
        {
            embed.SetHeight (uint16Height);
        }

        // Only attributes other than the four parsed ones are copied, so a rejected width such as
        // "12px" is dropped rather than kept as text.
        AttributeCollection2.CopyExcept(attributes, embed.GetAttributes(), new[] { "src", "type", "width", "height" });
        return embed;
    }
}
