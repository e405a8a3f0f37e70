/*
 * Represents an li element whose ordinal is held in a short field that defaults to 1, apart from
 * the attribute collection. PopulateAttributes writes that field back as the value attribute;
 * cloning and FromAttributes copy the other attributes and carry the value through the field.
 */
using System;
using System.Globalization;

internal sealed class ListItemElement : ParentElement, IFinalizable
{
    public const string TagName = "li";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short _value = 1;
    public ListItemElement()
    {
    }

    public short Value()
    {
        return _value;
    }
    public void Value(short value)
    {
        _value = value;
    }

    public override string Name()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.None;
    }

    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Flow;
    }

    public void PopulateAttributes()
    {
        // A value of 1 is written only when the attribute was already present, so the default
        // stays implicit otherwise.
        if (this._value != 1 || attributes.Contains("value"))
        {
            attributes.SetAttribute("value", _value.ToString());
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        ListItemElement clone = new ListItemElement
        {
            _value = _value
        };

        // "value" is skipped because the clone already holds it in its field.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new[] { "value" });

        return clone;
    }

    internal static ListItemElement FromAttributes(AttributeCollection2 source)
    {
        ListItemElement liNode = new ListItemElement();
        // A null or empty source yields an element with value 1.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(source))
        {
            return liNode;
        }
        short val;
        // Parsing uses the invariant culture; text that is not numeric or is out of short range,
        // such as "40000", leaves the value at 1.
        if (short.TryParse(source.GetValue("value"), NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
        {
            liNode.Value(val);
        }

        AttributeCollection2.CopyExcept(source, liNode.GetAttributes(), new[] { "value" });

        return liNode;
    }
}
