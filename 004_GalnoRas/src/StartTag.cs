/*
 * Models a parsed start tag. The constructor rejects an invalid tag name, the attribute collection
 * can be replaced later while the self-closing flag stays fixed, and ToString renders the tag back
 * to markup text with double-quoted attributes.
 */
using System;
using System.Collections.Generic;

internal sealed class StartTag : LabeledBase
{
    private AttributeCollection2 attributes;
    private readonly bool selfClosing;

    internal StartTag(SubstringView source, SelectorNode selector, string tagName, bool isEnabled, bool selfClosing, AttributeCollection2 attributes)
        : base(source, selector, tagName, isEnabled)
    {
        // Key reports whether the name passed and Value carries the message; on failure that
        // message becomes the ArgumentException text and no instance is returned.
        KeyValuePair<bool, string> validation = TagNameValidator.ValidateTagName(tagName);
        if (!validation.Key)
        {
            throw new ArgumentException(validation.Value, nameof(tagName));
        }

        this.selfClosing = selfClosing;
        this.attributes = attributes;
    }

    public AttributeCollection2 GetAttributes()
    {
        return attributes;
    }

    public void SetAttributes(AttributeCollection2 value)
    {
        attributes = value;
    }
    
    public bool IsSelfClosing()
    {
        return selfClosing;
    }
    
    /// <summary>
    /// Builds a summary string: tag name img with two attributes, self-closing, yields StartTag:
    /// 'img'; Attributes: 2; SC, and a null collection shows as absent.
    /// </summary>
    private string GetDescription()
    {
        const string DescriptionFormat = "StartTag: '{0}'; Attributes: {1};{2}";

        var name = Name();
        string attributeCount;
        if (attributes != null)
        {
            var count = attributes.Count;
            attributeCount = count.ToString();
        }
        else
        {
            attributeCount = "absent";
        }
        return string.Format(DescriptionFormat, name, attributeCount, selfClosing ? " SC" : string.Empty);
    }
    
    public override string ToString()
    {
        var settings = new RenderSettings6();
        settings.SetMode(QuoteType2.DoubleQuote);
        // A null or empty collection adds nothing, otherwise a space and the exported attributes
        // follow the name; a slash follows when self-closing, and the closing angle bracket is
        // appended only when IsEnabled() is false, so an enabled self-closing br gives <br/.
        return string.Format("<{0}{1}{2}{3}", Name(), CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes) ? string.Empty : " " + attributes.Export(settings), selfClosing ? "/" : string.Empty, IsEnabled() ? string.Empty : ">");
    }
}
