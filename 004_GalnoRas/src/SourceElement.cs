/*
 * Models a "source" element with no content model. It keeps src and type in its own fields, apart
 * from its general attribute collection. The setters store null for whitespace-only input, while
 * FromAttributes and Clone fill the fields directly and copy every other attribute except src and
 * type. BuildStructure writes the fields back into the attribute collection, so field changes show
 * up as attributes only after it runs.
 */
using System;
using System.Collections.Generic;

internal sealed class SourceElement : HtmlElementBase2, IFinalizable
{
    public const string TagName = "source";

    string src;
    string type;

    public override string Name
    {
        get
        {
            return SourceElement.TagName;
        }
    }

    public override ElementCategory ContentModel
    {
        get
        {
            return ElementCategory.None;
        }
    }

    public string Source()
    {
        return this.src; 
    }

    public void SetSource(string value)
    {
        // Input that the helper reports as whitespace-only is stored as null, so Source() returns
        // either null or a value with visible characters; SetMediaType follows the same rule.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            this.src = null;
        }
        else
        {
            this.src = value; 
        }
    }

    public string MediaType()
    {
        return this.type; 
    }

    public void SetMediaType(string value)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            this.type = null;
        }
        else
        {
            this.type = value; 
        }
    }




    public void BuildStructure()
    {
        // The attribute is written when it already exists or the field is set. An existing "src"
        // attribute is therefore overwritten even when the field is null, and null is passed to
        // SetAttribute.
        if (this.attributes.Contains("src") || this.src != null)
        {
            this.attributes.SetAttribute("src", this.src);
        }
        else if (this.src == null)
        {
            if (this.attributes.Contains("src"))
            {
                this.attributes.Remove("src");
            }
        }

        // This is the same pattern as for src, applied to "type": an existing attribute gets the
        // field value, null included.
        if (this.attributes.Contains("type") || this.type != null)
        {
            this.attributes.SetAttribute("type", this.type);
        }
        else
        {
            if (this.type == null)
            {
                if (this.attributes.Contains("type"))
                {
                    this.attributes.Remove("type");
                }
            }
        }
    }

    protected internal override CssNodeBase Clone()
    {
        var newElement = new SourceElement();
        // The fields are copied directly, and src and type are left out of the attribute copy. The
        // clone's attributes pick these two up from the fields only when BuildStructure runs on
        // it.
        newElement.src = this.src;
        newElement.type = this.type;

        AttributeCollection2.CopyExcept(this.GetAttributes(), newElement.GetAttributes(), new string[]{"src", "type"});

        return newElement;
    }




    #region Temporal helpers

    internal static SourceElement FromAttributes(AttributeCollection2 tag)
    {
        var newElement = new SourceElement();

        // When the helper reports the collection as null or empty, the new element is returned
        // with both fields null and no copied attributes.
        if(CollectionExtensions.IsNullOrEmpty<IPrintable>(tag))
        {
            return newElement;
        }

        // The values go straight into the fields and skip SetSource and SetMediaType, so a
        // whitespace-only value is kept as read instead of becoming null.
        newElement.src = tag.GetValue("src");
        newElement.type = tag.GetValue("type");

        AttributeCollection2.CopyExcept(tag, newElement.GetAttributes(), new string[]{ "src", "type"});

        return newElement;
    }

    #endregion
}
