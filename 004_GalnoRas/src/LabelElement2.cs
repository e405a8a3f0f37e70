/*
 * Models a label element whose optional 'for' value must be a valid ID name, checked both on
 * construction and in SetFor. The value lives in a field and AddChild writes it into the
 * Attributes collection or removes it from there. Clone and FromAttributes rebuild the element
 * through the constructor and copy the remaining attributes with NamedItemCollection2.CopyTo.
 */
using System;

#region LabelElement

internal sealed class LabelElement2 : ElementNode4
{
    public const string TagName = "label";

    private string forValue;

    internal LabelElement2(string forValue)
    {
        // Null is accepted and means no 'for' attribute; any other value failing
        // CssIdentifiers2.IsValidName throws ArgumentException.
        if (forValue != null && !CssIdentifiers2.IsValidName(forValue, true))
        {
            throw new ArgumentException(string.Format("Specified 'for' value '{0}' is not a valid ID value",
                forValue), "forValue");
        }

        this.forValue = forValue;
    }

    public string GetFor()
    {
        return this.forValue;
    }

    public void SetFor(string value)
    {
        if (value == null)
        {
            this.forValue = null;
        }
        else
        {
            if (!CssIdentifiers2.IsValidName(value, true))
            {
                throw new ArgumentException(string.Format("Specified 'for' value '{0}' is not a valid ID value",
                    value), "value");
            }

            this.forValue = value;
        }
    }

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Interactive |
               ContentCategories.FormAssociated;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
        {
            throw new ArgumentNullException("childElement");
        }

        // A nested LABEL yields a failed OperationResult rather than an exception; since the class
        // is sealed, the exact type test matches every label.
        if (childElement.GetType() == typeof(LabelElement2))
        {
            return
                new OperationResult("Specified LABEL element cannot be a child of this LABEL element");
        }

        return base.ValidateChild(childElement);
    }

    protected internal override void AddChild(IStringAttributes holder)
    {
        // Removing the attribute when the value is null keeps a previously written 'for' from
        // lingering after SetFor(null).
        if (this.forValue is null)
        {
            this.Attributes.Remove("for");
            return;
        }

        this.Attributes.Add("for", forValue);
    }

    public override DocumentNode Clone()
    {
        var element = new LabelElement2(forValue);
        NamedItemCollection2.CopyTo(this.GetContext(), element.GetContext(),
            new[] {"for"});
        return element;
    }

    internal static LabelElement2 FromAttributes(NamedItemCollection2 attributeholder)
    {
        if (attributeholder is null)
        {
            throw new ArgumentNullException("input");
        }

        // A stored value that is not a valid ID makes the constructor throw ArgumentException.
        var element = new LabelElement2(attributeholder.GetAttribute("for"));
        NamedItemCollection2.CopyTo(attributeholder, element.GetContext(),
            new[] {"for"});
        return element;
    }
}

#endregion
