/*
 * Defines two unrelated types: a table from integer codes to autofocus mode names, and the element
 * model for an HTML object tag. ObjectElement2 keeps data and type in fields separate from its
 * attribute collection. FromAttributes and the setters fill those fields, FinalizeElement writes
 * them back into the attributes, and CloneNode copies the fields along with every other attribute.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

internal sealed class AutofocusModes : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Maps autofocus mode codes 0 through 3 to their display names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> valueNames = new Dictionary<int, string>
    {
        { 0, "Disable" },
        { 1, "Enable" },
        { 2, "Register" },
        { 3, "Select AF-modes" }
    };
}

internal sealed class ObjectElement2 : ParentElement, IFinalizable
{
    public const string TagName = "object";

    private string data;

    private string type;

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        // Only a usemap attribute adds Interactive. An absent or empty attribute set gives the
        // same categories as a set without usemap.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
        {
            return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded | ElementCategory.FormAssociated;
        }
        if (attributes.Contains("usemap"))
        {
            return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded | ElementCategory.Interactive | ElementCategory.FormAssociated;
        }
        return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded | ElementCategory.FormAssociated;
    }

    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.None;
    }

    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (childElement == null)
        {
            throw new ArgumentNullException("childElement");
        }
        // Children tagged param or embed are allowed, and so are those whose immediate base type
        // is CitedTimeElement; a class one level further down fails this check.
        if (childElement.GetTagName() == "param" || childElement.GetType().BaseType == typeof(CitedTimeElement) || childElement.GetTagName() == "embed")
        {
            return ErrorMessage.Empty;
        }
        return new ErrorMessage($"Only zero or more PARAM elements, then transparent element(s) are allowed to be children of this OBJECT element, but not specified '{childElement.GetTagName()}' element with content category '{childElement.GetNodeType()}'");
    }

    public void FinalizeElement()
    {
        // A stored data attribute is removed when the field is null and otherwise overwritten from
        // the field.
        if (data == null && attributes.Contains("data"))
        {
            attributes.Remove("data");
        }
        if (data != null)
        {
            attributes.SetAttribute("data", data);
        }
        // type is written whenever the field is set or an attribute with that name already exists,
        // even when the field is null.
        if (type != null || attributes.Contains("type"))
        {
            attributes.SetAttribute("type", type);
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        ObjectElement2 obj = new ObjectElement2
        {
            type = type,
            data = data
        };
        // data and type are left out of the copy because the clone's fields already hold them and
        // FinalizeElement writes them back.
        AttributeCollection2.CopyExcept(GetAttributes(), obj.GetAttributes(), new string[] { "data", "type" });
        return obj;
    }

    internal string Data()
    {
        return data;
    }

    internal void Data(string value)
    {
        // Whitespace-only input is stored as null, so FinalizeElement then removes the data
        // attribute.
        data = (TextDirectionHelper.IsWhiteSpaceOnly(value) ? null : value);
    }

    internal string Type()
    {
        return type;
    }

    internal void Type(string value)
    {
        type = (TextDirectionHelper.IsWhiteSpaceOnly(value) ? null : value);
    }

    public static ObjectElement2 FromAttributes(AttributeCollection2 elementInfo)
    {
        ObjectElement2 objectElement = new ObjectElement2();
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(elementInfo))
        {
            return objectElement;
        }
        // Both values go through the setters, so whitespace-only data or type ends up null; both
        // names are then left out of the copied attributes.
        string data = elementInfo.GetValue("data");
        if (data != null)
        {
            objectElement.Data(data);
        }
        string type = elementInfo.GetValue("type");
        if (type != null)
        {
            objectElement.Type(type);
        }
        AttributeCollection2.CopyExcept(elementInfo, objectElement.GetAttributes(), new string[] { "data", "type" });
        return objectElement;
    }
}
