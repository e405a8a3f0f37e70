/*
 * Models an HTML optgroup element with a required non-blank label and a disabled flag. It accepts
 * only OptionElement2 children, refuses text nodes, and reports no content category. AddChild
 * writes the label and disabled state into the arvi attribute set. Both the copy method and
 * FromAttributes hand the source and target attribute sets to NamedItemCollection2.bebb along with
 * the names label and disabled, whose values come from the fields. FromAttributes builds an
 * element from a parsed attribute collection and throws when the label is missing or blank.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
internal sealed class OptgroupElement : ElementNode4
{
    public const string TagName = "optgroup";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disabled;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string label;
    internal OptgroupElement(string label)
    {
        this.SetLabel(label);
    }
    public bool IsDisabled()
    {
        return this.disabled;
    }
    public void SetDisabled(bool value)
    {
        this.disabled = value;
    }
    public string GetLabel()
    {
        return this.label;
    }
    public void SetLabel(string value)
    {
        // The constructor goes through here too, so no element can exist with a label that bxfi
        // flags, which the message gives as null or empty.
        bool flag = TextDirectionAlt.bxfi(value);
        if (flag)
        {
            throw new System.ArgumentException("Label cannot be NULL or empty string", "value");
        }
        this.label = value;
    }
    [SpecialName]
    public override string GetName2()
    {
        return "optgroup";
    }
    [SpecialName]
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.None;
    }
    [SpecialName]
    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.None;
    }
    public override OperationResult ValidateChild<T>(T childElement)
    {
        bool flag = Validator.IsNull(childElement);
        if (flag)
        {
            throw new System.ArgumentNullException("childElement");
        }
        // The type must be exactly OptionElement2, so a subclass is rejected as well. A rejection
        // is returned as an OperationResult carrying a message rather than thrown.
        bool flag2 = childElement.GetType() != typeof(OptionElement2);
        OperationResult result;
        if (flag2)
        {
            result = new OperationResult(string.Format("Only OPTION element can be added as child to the OPTGROUP element, but not the specified '{0}' element with content category '{1}'", childElement.GetName2(), childElement.CreateWriter()));
        }
        else
        {
            result = OperationResult.akad;
        }
        return result;
    }
    [SpecialName]
    public override bool __n5bb69b97433e57662bcee3a9()
    {
        return false;
    }
    public override ElementNode4 AddTextNode(string text)
    {
        throw new System.InvalidOperationException("This operation is permitted - OPTGROUP element cannot have child text nodes");
    }
    public override ElementNode4 InsertTextNode(string text)
    {
        throw new System.InvalidOperationException("This operation is permitted - OPTGROUP element cannot have child text nodes");
    }
    protected internal override void AddChild(IStringAttributes attributes)
    {
        // The label is always written. The disabled attribute is added when the flag is set and
        // removed when it is clear, so a stale attribute does not remain.
        this.arvi.bebb("label", this.label);
        bool flag = this.disabled;
        if (flag)
        {
            this.arvi.bebb(new NamedFlag2("disabled", true));
        }
        else
        {
            bool flag2 = this.arvi.Contains("disabled");
            if (flag2)
            {
                this.arvi.Remove("disabled");
            }
        }
    }
    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        // The copy gets the same label and flag, and the remaining attributes go through bebb.
        OptgroupElement copy = new OptgroupElement(this.label);
        copy.disabled = this.disabled;
        NamedItemCollection2.bebb(this.GetContext(), copy.GetContext(), new string[]
        {
            "label",
            "disabled"
        });
        return copy;
    }
    internal static OptgroupElement FromAttributes(NamedItemCollection2 input)
    {
        bool flag = input == null;
        if (flag)
        {
            throw new System.ArgumentNullException("input");
        }
        // A missing label comes back as null, which is reported separately from a label that is
        // present but blank.
        string text = input.bebe("label");
        bool flag2 = text == null;
        if (flag2)
        {
            throw new System.ArgumentException(string.Format("Cannot find a mandatory 'label' attribute amongst {0} attribute(s) for creating the OPTGROUP element", input.Count), "input");
        }
        bool flag3 = TextDirectionAlt.bxfi(text);
        if (flag3)
        {
            throw new System.ArgumentException("Value of the mandatory 'label' attribute cannot be empty string or contain only whitespaces for creating the OPTGROUP element", "input");
        }
        OptgroupElement element = new OptgroupElement(text);
        string text2 = input.bebe("disabled");
        bool flag4 = text2 != null;
        if (flag4)
        {
            // Only the value "disabled", in any case, sets the flag; any other value leaves the
            // element enabled.
            bool flag5 = string.Equals("disabled", text2, StringComparison.OrdinalIgnoreCase);
            if (flag5)
            {
                element.SetDisabled(true);
            }
        }
        NamedItemCollection2.bebb(input, element.GetContext(), new string[]
        {
            "label",
            "disabled"
        });
        return element;
    }
}
