/*
 * Models an element whose title, charset, language and text encoding live in typed fields while
 * every other attribute lives in the attribute list. FromAttributes fills the fields from parsed
 * declarations and copies only the remaining attributes, so the four own names are absent from the
 * list until Reset2 writes the fields back. Clone, Equals and Matches all treat the fields and the
 * other attributes separately, with GetOwnAttributeNames as the shared exclusion list.
 */
using System;

internal sealed class EncodedSourceNode : AttributedNodeBase, IMatchable, IResettable
{
    private string title;

    private string charset;

    private string language;

    private System.Text.Encoding encoding;

    public EncodedSourceNode()
    {
    }

    public EncodedSourceNode(System.Text.Encoding encoding)
    {
        this.encoding = encoding;
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678597561); }
    }

    public override ContentCategory ContentCategories
    {
        // Metadata alone, unless the attribute list is non-empty and holds one particular name, in
        // which case Flow and Phrasing are added.
        get
        {
            if (!EnumerableExtensions.IsEmptySequence<ICssNode>(attributes) && attributes.Contains(StringTable.Lookup(678597437)))
            {
                return ContentCategory.Metadata | ContentCategory.Flow | ContentCategory.Phrasing;
            }

            return ContentCategory.Metadata;
        }
    }

    /// <summary>
    /// The encoding is written by its WebName only when set; a null encoding leaves any existing
    /// value untouched. Each text field is written when it is non-blank or when its attribute
    /// already exists, so a blank field overwrites an existing attribute instead of removing it,
    /// and never adds a new one.
    /// </summary>
    public void Reset2()
    {
        if (encoding != null)
        {
            attributes.SetValue(StringTable.Lookup(678476935), encoding.WebName);
        }

        if (!TextFlow.IsBlank(title) || attributes.Contains(StringTable.Lookup(678436864)))
        {
            attributes.SetValue(StringTable.Lookup(678436864), title);
        }

        if (!TextFlow.IsBlank(charset) || attributes.Contains(StringTable.Lookup(678597380)))
        {
            attributes.SetValue(StringTable.Lookup(678597380), charset);
        }

        if (!TextFlow.IsBlank(language) || attributes.Contains(StringTable.Lookup(678575571)))
        {
            attributes.SetValue(StringTable.Lookup(678575571), language);
        }
    }

    protected internal override Node2 Clone()
    {
        EncodedSourceNode copy = new EncodedSourceNode();
        copy.language = language;
        copy.title = title;
        copy.charset = charset;
        copy.encoding = encoding;
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), GetOwnAttributeNames());
        return copy;
    }

    public string Title()
    {
        return title;
    }

    public void Title(string value)
    {
        title = value;
    }

    public string Charset()
    {
        return charset;
    }

    public void Charset(string value)
    {
        charset = value;
    }

    public string Language()
    {
        return language;
    }

    public void Language(string value)
    {
        language = value;
    }

    public System.Text.Encoding Encoding()
    {
        return encoding;
    }

    public void Encoding(System.Text.Encoding value)
    {
        encoding = value;
    }

    /// <summary>
    /// Strings compare ordinally with null equal to null, but the encodings must be the same
    /// instance; after that, the attributes are compared with the own names ignored.
    /// </summary>
    public bool Equals(EncodedSourceNode other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (!string.Equals(title, other.title)
            || !string.Equals(charset, other.charset)
            || !string.Equals(language, other.language)
            || !ReferenceEquals(encoding, other.encoding))
        {
            return false;
        }

        return DeclarationList.AreEqualExcept(attributes, other.attributes, GetOwnAttributeNames());
    }

    /// <summary>
    /// Any node that is not an EncodedSourceNode becomes null through the as-cast and so never
    /// matches.
    /// </summary>
    public bool Matches(LayoutNode node)
    {
        EncodedSourceNode other = (object)node as EncodedSourceNode;
        return Equals(other);
    }

    internal static EncodedSourceNode FromAttributes(DeclarationList declarations)
    {
        EncodedSourceNode node = new EncodedSourceNode();
        // Empty input yields a node with all fields null and no attributes.
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(declarations))
        {
            return node;
        }

        string titleValue = declarations.GetValueOf(StringTable.Lookup(678436864));
        if (titleValue != null)
        {
            node.Title(titleValue);
        }

        string charsetValue = declarations.GetValueOf(StringTable.Lookup(678597380));
        if (charsetValue != null)
        {
            node.Charset(charsetValue);
        }

        string languageValue = declarations.GetValueOf(StringTable.Lookup(678575571));
        if (languageValue != null)
        {
            node.Language(languageValue);
        }

        string encodingName = declarations.GetValueOf(StringTable.Lookup(678476935));
        if (encodingName != null)
        {
            try
            {
                // The name is lowercased before lookup; an unknown name makes GetEncoding throw
                // ArgumentException, and the node falls back to UTF-8 rather than failing.
                System.Text.Encoding parsed = System.Text.Encoding.GetEncoding(encodingName.ToLowerInvariant());
                node.Encoding(parsed);
            }
            catch (ArgumentException)
            {
                node.Encoding(System.Text.Encoding.UTF8);
            }
        }

        DeclarationList.CopyExcept(declarations, node.Attributes(), GetOwnAttributeNames());
        return node;
    }

    private static string[] GetOwnAttributeNames()
    {
        return new string[]
        {
            StringTable.Lookup(678436864),
            StringTable.Lookup(678597380),
            StringTable.Lookup(678575571),
            StringTable.Lookup(678476935)
        };
    }
}
