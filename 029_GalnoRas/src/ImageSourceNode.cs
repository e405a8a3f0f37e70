/*
 * Image element whose source, alternative text, raw source text and dimensions live in fields,
 * with every other attribute in the attribute list. FromAttributes splits declarations into fields
 * and remaining attributes. Render writes the fields back as attributes, turning the source into a
 * string through an optional describer. Equals, Matches and Clone work on the fields plus the
 * attributes outside GetOwnAttributeNames, so the four own names never take part in attribute
 * comparison or copying.
 */
using System;

internal sealed class ImageSourceNode : AttributedNodeBase, IMatchable
{
    private string alternative;

    /// <summary>
    /// When set, this is used in Render in place of rawSource.
    /// </summary>
    private ImageReference source;

    /// <summary>
    /// Width and height are stored as ushort, and zero is treated as absent: Render skips it, and
    /// failed parsing in FromAttributes yields it.
    /// </summary>
    private ushort width;

    private ushort height;

    private string rawSource;

    public ImageSourceNode()
    {
    }

    public ImageSourceNode(ImageReference source) : this()
    {
        this.source = source;
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678596138); }
    }

    public override ContentCategory ContentCategories
    {
        get
        {
            // One particular attribute, when present, adds Interactive to the base Flow, Phrasing
            // and Embedded categories.
            if (!EnumerableExtensions.IsEmptySequence<ICssNode>(attributes) && attributes.Contains(StringTable.Lookup(678598576)))
            {
                return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded | ContentCategory.Interactive;
            }

            return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded;
        }
    }

    /// <summary>
    /// The source text is chosen in three ways. With no source it is rawSource or an empty string;
    /// with a source and a describer it is the describer's result; with a source but no describer
    /// it is the source's Location. A describer exception is recorded in errors when errors is not
    /// null, and the Location is used instead, so Render does not throw for it. Alternative text is
    /// written whenever it is non-null, even if empty, while width and height are written only when
    /// non-zero.
    /// </summary>
    public void Render(IDescriber describer, RuleCollection errors)
    {
        string src;
        if (source == null)
        {
            src = TextFlow.IsBlank(rawSource) ? string.Empty : rawSource;
        }
        else if (describer != null)
        {
            try
            {
                src = describer.Describe(source);
            }
            catch (Exception ex)
            {
                if (errors != null)
                {
                    string message = string.Format(
                        StringTable.Lookup(678598531),
                        ex.GetType().Name,
                        describer.GetType().Name,
                        source.Location(),
                        source.Content().Summary());
                    errors.Add(new ResourceErrorInfo(message, ex));
                }

                src = source.Location();
            }
        }
        else
        {
            src = source.Location();
        }

        attributes.SetValue(StringTable.Lookup(678540669), src);

        if (alternative != null)
        {
            attributes.SetValue(StringTable.Lookup(678598511), alternative);
        }

        if (width != 0)
        {
            attributes.SetValue(StringTable.Lookup(678504276), width.ToString());
        }

        if (height != 0)
        {
            attributes.SetValue(StringTable.Lookup(678502550), height.ToString());
        }
    }

    protected internal override Node2 Clone()
    {
        ImageSourceNode copy = new ImageSourceNode();
        copy.alternative = alternative;
        copy.source = source;
        copy.rawSource = rawSource;
        copy.width = width;
        copy.height = height;
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), GetOwnAttributeNames());
        return copy;
    }

    public string Alternative()
    {
        return alternative;
    }

    public void Alternative(string value)
    {
        // Any non-empty value is stored trimmed, so " cat " becomes "cat", and whitespace-only
        // text ends up empty; an empty string is stored as empty.
        if (!TextFlow.IsBlank(value) && string.IsNullOrEmpty(value))
        {
            alternative = string.Empty;
        }
        else if (value == null)
        {
            alternative = null;
        }
        else
        {
            alternative = value.Trim();
        }
    }

    public int Width()
    {
        return width;
    }

    /// <summary>
    /// Values from 0 to 65535 are accepted and anything else throws ArgumentOutOfRangeException, so
    /// the cast below cannot wrap. Height follows the same rule.
    /// </summary>
    public void Width(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678598501), value, StringTable.Lookup(678598514));
        }

        if (value > ushort.MaxValue)
        {
            throw new ArgumentOutOfRangeException(
                StringTable.Lookup(678598483),
                value,
                StringTable.Lookup(678598312) + ushort.MaxValue.ToString() + StringTable.Lookup(678598325));
        }

        width = (ushort)value;
    }

    public int Height()
    {
        return height;
    }

    public void Height(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678598279), value, StringTable.Lookup(678598300));
        }

        if (value > ushort.MaxValue)
        {
            throw new ArgumentOutOfRangeException(
                StringTable.Lookup(678598396),
                value,
                StringTable.Lookup(678598345) + ushort.MaxValue.ToString() + StringTable.Lookup(678598325));
        }

        height = (ushort)value;
    }

    public ImageReference Source()
    {
        return source;
    }

    /// <summary>
    /// A null source is refused here; ClearSource is the way to drop it, which makes Render fall
    /// back to rawSource.
    /// </summary>
    public void Source(ImageReference value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678598357));
        }

        source = value;
    }

    public void ClearSource()
    {
        source = null;
    }

    /// <summary>
    /// Alt reads and writes rawSource, not the alternative field.
    /// </summary>
    public string Alt()
    {
        return rawSource;
    }

    public void Alt(string value)
    {
        rawSource = value;
    }

    internal static ImageSourceNode FromAttributes(DeclarationList declarations)
    {
        ImageSourceNode image = new ImageSourceNode();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(declarations))
        {
            return image;
        }

        string src = declarations.GetValueOf(StringTable.Lookup(678540669));
        if (!TextFlow.IsBlank(src))
        {
            // Text with one looked-up prefix is loaded through FileLoader under a fresh GUID name;
            // any other non-blank text is kept verbatim in rawSource.
            if (src.StartsWith(StringTable.Lookup(678475617), StringComparison.OrdinalIgnoreCase))
            {
                image.source = FileLoader.LoadFromUri(src, Guid.NewGuid().ToString(), false);
            }
            else
            {
                image.rawSource = src;
            }
        }

        image.alternative = declarations.GetValueOf(StringTable.Lookup(678598511));

        ushort parsedHeight;
        // TryParse leaves zero on a missing, non-numeric or out-of-range value such as "70000", so
        // bad dimensions read as absent.
        ushort.TryParse(declarations.GetValueOf(StringTable.Lookup(678502550)), out parsedHeight);
        image.height = parsedHeight;

        ushort parsedWidth;
        ushort.TryParse(declarations.GetValueOf(StringTable.Lookup(678504276)), out parsedWidth);
        image.width = parsedWidth;

        DeclarationList.CopyExcept(declarations, image.Attributes(), GetOwnAttributeNames());
        return image;
    }

    public bool Equals(ImageSourceNode other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // Alternative text and both dimensions must match before the sources and the remaining
        // attributes are checked.
        if (!string.Equals(alternative, other.alternative) || width != other.width || height != other.height)
        {
            return false;
        }

        bool sameSource;
        // Two missing sources compare their raw source text. If only one is missing they differ,
        // and otherwise sources are compared by content, not by location.
        if (Source() == null && other.Source() == null)
        {
            sameSource = string.Equals(rawSource, other.rawSource);
        }
        else
        {
            sameSource = Source() != null
                && other.Source() != null
                && source.Content().Equals(other.source.Content());
        }

        if (!sameSource)
        {
            return false;
        }

        return DeclarationList.AreEqualExcept(attributes, other.attributes, GetOwnAttributeNames());
    }

    public bool Matches(LayoutNode node)
    {
        // Inputs that are not an ImageSourceNode become null and never match.
        ImageSourceNode other = (object)node as ImageSourceNode;
        return Equals(other);
    }

    private static string[] GetOwnAttributeNames()
    {
        return new string[]
        {
            StringTable.Lookup(678540669),
            StringTable.Lookup(678598511),
            StringTable.Lookup(678502550),
            StringTable.Lookup(678504276)
        };
    }
}
