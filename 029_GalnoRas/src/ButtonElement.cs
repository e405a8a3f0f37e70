/*
 * A form-associated, interactive element whose optional name is checked against the identifier
 * rules on every non-null write and copied into the attribute list when Reset2 runs. The name
 * lives in a field, not in the attributes. Clone and FromAttributes therefore route the name
 * attribute through the validating constructor and copy every other attribute with that one
 * excluded. Child validation rejects a nested ButtonElement and otherwise defers to the base
 * rules.
 */
using System;

internal sealed partial class ButtonElement : ElementNode2, IResettable
{
    // Constructor for parser.
    internal ButtonElement()
    {
    }

    // Constructor for builder.
    internal ButtonElement(string value)
    {
        // Null means no name. A non-null value must pass IsValidName with its second argument
        // true, or construction throws ArgumentException.
        if (value != null && !IdentifierRules.IsValidName(value, true))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678598226),
                value), StringTable.Lookup(678598040));
        }

        name = value;
    }

    // GETTER for the name.
    public string Name()
    {
        return name;
    }

    // SETTER for the name.
    public void Name(string value)
    {
        // Null clears the name, which makes Reset2 remove the name attribute rather than write it.
        if (value == null)
        {
            name = null;
        }
        else
        {
            if (!IdentifierRules.IsValidName(value, true))
            {
                throw new ArgumentException(string.Format(
                    StringTable.Lookup(678598226), value), StringTable.Lookup(678598037));
            }

            name = value;
        }
    }

    public override string TagName()
    {
        return StringTable.Lookup(678598114);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Interactive | ContentCategory.FormAssociated;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Phrasing;
    }

    public override OptionalText2 ValidateChild<T>(T a)
    {
        if (Validation.IsNull(a))
        {
            throw new ArgumentNullException(StringTable.Lookup(678598142));
        }

        // This is an exact type comparison. A nested button produces an error message rather than
        // an exception; other children fall through to the base check.
        if (a.GetType() == typeof(ButtonElement))
        {
            return new OptionalText2(StringTable.Lookup(678598091));
        }

        return base.ValidateChild(a);
    }

    public void Reset2()
    {
        // This keeps the attribute list in step with the field. With no name the attribute is
        // removed; otherwise the field's value overwrites whatever the attribute held.
        if (name == null)
        {
            attributeList.Remove(StringTable.Lookup(678597901));
        }
        else
        {
            attributeList.SetValue(StringTable.Lookup(678597901),
                name);
        }
    }

    protected internal override Node2 Clone()
    {
        ButtonElement custom = new ButtonElement(name);
        DeclarationList.CopyExcept(Attributes(), custom.Attributes(), new string[] { StringTable.Lookup(678597901) });
        return custom;
    }

    internal static ButtonElement FromAttributes(DeclarationList a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678597915));
        }

        // The attribute's value passes through the validating constructor, so an invalid name in
        // the incoming list throws ArgumentException here.
        ButtonElement x = new ButtonElement(a.GetValueOf(StringTable.Lookup(678597901)));
        DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678597901) });
        return x;
    }
}
