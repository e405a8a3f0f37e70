/*
 * Models an HTML textarea whose placeholder and readonly attributes live in fields rather than in
 * its attribute collection. FromAttributes and CloneNode copy every other attribute but these two,
 * and FinalizeNode writes the fields back into the collection. As a result, the attributes reflect
 * the setters only after finalizing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class TextAreaElement : TextValue, IFinalizable
{
    public const string TagName = "textarea";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isReadOnly;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string placeholder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string[] ownAttributeNames = new string[] { "placeholder", "readonly" };

    [SpecialName]
    public override string GetTagName()
    {
        return TagName;
    }

    [SpecialName]
    public override ElementCategory GetNodeType()
    {
        // A textarea counts as flow, phrasing, interactive and form-associated content, combined
        // as flags.
        return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Interactive | ElementCategory.FormAssociated;
    }

    /// <summary>
    /// A false flag removes readonly outright, but a blank or whitespace-only placeholder leaves
    /// any existing placeholder attribute untouched.
    /// </summary>
    public void FinalizeNode()
    {
        if (isReadOnly)
        {
            attributes.AddOrReplace(new NamedFlag("readonly", isReadOnly));
        }
        else
        {
            attributes.Remove("readonly");
        }

        if (!TextDirectionHelper.IsWhiteSpaceOnly(placeholder))
        {
            attributes.SetAttribute("placeholder", placeholder);
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        TextAreaElement obj = new TextAreaElement
        {
            content = content,
            placeholder = placeholder,
            isReadOnly = isReadOnly
        };
        AttributeCollection2.CopyExcept(GetAttributes(), obj.GetAttributes(), ownAttributeNames);
        return obj;
    }

    public bool IsReadOnly() => isReadOnly;

    public void SetReadOnly(bool value)
    {
        isReadOnly = value;
    }

    public string GetPlaceholder() => placeholder;

    public void SetPlaceholder(string value)
    {
        placeholder = value;
    }

    internal static TextAreaElement FromAttributes(AttributeCollection2 newElement)
    {
        TextAreaElement obj = new TextAreaElement();
        // A null or empty collection gives a textarea with no placeholder that is not read-only.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(newElement))
        {
            return obj;
        }

        string text = newElement.GetValue("placeholder");
        obj.placeholder = text;
        // Any non-null value, even an empty string, makes the element read-only.
        if (newElement.GetValue("readonly") != null)
        {
            obj.isReadOnly = true;
        }

        AttributeCollection2.CopyExcept(newElement, obj.GetAttributes(), ownAttributeNames);
        return obj;
    }
}
