/*
 * Models an HTML link element whose href, rel and type live in dedicated fields rather than in the
 * general attribute collection. FromAttributes lifts those three out of a parsed attribute set and
 * copies the rest, FinalizeAttributes writes the fields back into the collection before output,
 * and CloneNode copies both the fields and the remaining attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class LinkElement : HtmlElementBase2, IFinalizable
{
    public const string TagName = "link";

    public LinkElement(string href)
    {
        this.href = href;
    }

    public LinkElement(string href, string rel, string type)
    {
        this.href = href;
        this.rel = rel;
        this.type = type;
    }

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetContentCategories()
    {
        // The element counts as flow and phrasing content as well as metadata only when an
        // itemprop attribute is present; a null or empty collection yields metadata alone.
        bool hasItemProp = !CollectionExtensions.IsNullOrEmpty<IPrintable>(this.attributes) && this.attributes.Contains("itemprop");
        if (!hasItemProp)
        {
            return ElementCategory.Metadata;
        }
        return ElementCategory.Metadata | ElementCategory.Flow | ElementCategory.Phrasing;
    }

    public void FinalizeAttributes()
    {
        // A field that TextDirectionHelper.IsWhiteSpaceOnly reports as blank removes its
        // attribute, otherwise the field value overwrites it, so the fields always win over
        // whatever the collection held.
        if (TextDirectionHelper.IsWhiteSpaceOnly(this.href)) { this.attributes.Remove("href"); }
        else { this.attributes.SetAttribute("href", this.href); }

        if (TextDirectionHelper.IsWhiteSpaceOnly(this.rel)) { this.attributes.Remove("rel"); }
        else { this.attributes.SetAttribute("rel", this.rel); }

        if (TextDirectionHelper.IsWhiteSpaceOnly(this.type)) { this.attributes.Remove("type"); }
        else { this.attributes.SetAttribute("type", this.type); }
    }

    protected internal override CssNodeBase CloneNode()
    {
        LinkElement result = new LinkElement();
        result.href = this.href;
        result.rel = this.rel;
        result.type = this.type;
        // The three field-backed names are skipped so their values come only from the copied
        // fields.
        AttributeCollection2.CopyExcept(this.GetAttributes(), result.GetAttributes(), new string[] { "href", "rel", "type" });
        return result;
    }


    public string GetHref()
    {
        return this.href;
    }

    public void SetHref(string value)
    {
        this.href = value;
    }

    public string GetRel()
    {
        return this.rel;
    }

    public void SetRel(string value)
    {
        this.rel = value;
    }

    public string GetMimeType()
    {
        return this.type;
    }

    public void SetMimeType(string value)
    {
        this.type = value;
    }

    internal static LinkElement FromAttributes(AttributeCollection2 tagAttributes)
    {
        // Create new element
        LinkElement result = new LinkElement();

        // If no attributes
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(tagAttributes)) { return result; }

        // Try get attribute value
        string hrefValue = tagAttributes.GetValue("href");
        // Set attribute value
        if (hrefValue != null) { result.SetHref(hrefValue); }

        // Try get attribute value
        string relValue = tagAttributes.GetValue("rel");
        // Set attribute value
        if (relValue != null) { result.SetRel(relValue); }

        // Try get attribute value
        string typeValue = tagAttributes.GetValue("type");
        // Set attribute value
        if (typeValue != null) { result.SetMimeType(typeValue); }

        // Each null check leaves a field untouched when its attribute is absent; everything else
        // is carried over except the three names already held in fields.
        AttributeCollection2.CopyExcept(tagAttributes, result.GetAttributes(), new string[] { "href", "rel", "type" });
        return result;
    }


    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string href;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string rel;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string type;
}
