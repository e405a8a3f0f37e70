/*
 * Models the root html element, which may hold only head and body children and cannot be moved.
 * ValidateChild reports any other child type as an ErrorMessage, and the parent and sibling
 * getters return null. Every insertion, detach or re-parenting operation throws
 * NotSupportedException. AcceptsChildren returns false, and CloneNode copies attributes only.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents the root HTML element
/// </summary>
internal sealed class RootHtmlElement2 : ParentElement
{
    public const string TagName = "html";

    [SpecialName]
    public override string __nf4deaff15f475253b420a0a0()
    {
        return TagName;
    }

    [SpecialName]
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.None;
    }

    [SpecialName]
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.None;
    }

    /// <summary>
    /// Compares exact runtime types, so only HeadElement2 and BodyElement2 themselves pass; a
    /// subclass of either is reported as an error. A child that ValueValidator.IsNull flags throws.
    /// Any other invalid child returns an ErrorMessage naming its tag and category instead of
    /// throwing.
    /// </summary>
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (ValueValidator.IsNull(childElement))
        {
            throw new ArgumentNullException("childElement");
        }
        if (childElement.GetType() != typeof(HeadElement2) && childElement.GetType() != typeof(BodyElement2))
        {
            return new ErrorMessage(string.Format("Only HEAD and BODY elements can be added as child to the {0} root element, but not the specified '{1}' element with content category '{2}'", (object)"HTML", (object)childElement.__nf4deaff15f475253b420a0a0(), (object)childElement.GetNodeType()));
        }
        return ErrorMessage.Empty;
    }

    /// <summary>
    /// The root has no parent, siblings or neighbouring nodes, so this getter and those below
    /// return null.
    /// </summary>
    [SpecialName]
    public override ParentElement __nea6ddada9aa81715bff9a9e0()
    {
        return null;
    }

    [SpecialName]
    public override StyleNode GetPreviousSibling()
    {
        return null;
    }

    [SpecialName]
    public override StyleNode GetNextSibling()
    {
        return null;
    }

    [SpecialName]
    public override CssNodeBase GetPreviousValue()
    {
        return null;
    }

    [SpecialName]
    public override CssNodeBase __ncef7ace759e643235ad84295()
    {
        return null;
    }

    /// <summary>
    /// This override and the ones below throw NotSupportedException so that nothing can be placed
    /// around the root or move it. Each message names the attempted operation.
    /// </summary>
    public override T AppendChild<T>(T element)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root {3} element", (object)"prepend", (object)"element", (object)"before", (object)"HTML"));
    }

    public override T __ne6330a13efcee1aeefba5f68<T>(T element)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root {3} element", (object)"append", (object)"element", (object)"after", (object)"HTML"));
    }

    /// <summary>
    /// Reports false even though ValidateChild accepts head and body.
    /// </summary>
    [SpecialName]
    public override bool AcceptsChildren()
    {
        return false;
    }

    public override ParentElement InsertTextBefore(string text)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root {3} element", (object)"prepend", (object)"text", (object)"before", (object)"HTML"));
    }

    public override ParentElement InsertTextAfter(string text)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root {3} element", (object)"append", (object)"text", (object)"after", (object)"HTML"));
    }

    public override void __n5cb767f907ea1f64bfab83a9()
    {
        throw new NotSupportedException("Cannot detach a root element");
    }

    public override void Detach()
    {
        throw new NotSupportedException("Cannot cut off a root element");
    }

    public override StyleNode __nea6ddada9aa81715bff9a9e0<T>(T element)
    {
        throw new NotSupportedException("Cannot push an HTML element to be a parent for the root HTML element");
    }

    public override T AddSingleChild<T>(T element)
    {
        throw new NotSupportedException("Cannot push an HTML element to be a new single child for the root HTML element, because the root should have only 2 fixed children: HEAD and BODY");
    }

    /// <summary>
    /// Creates an empty root and copies attributes through AttributeCollection2.CopyExcept with a
    /// null third argument; child elements are not copied into the clone.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        RootHtmlElement2 clone = new RootHtmlElement2();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
