/*
 * Reads and normalizes the CSS object-position property. Keywords resolve through a static
 * registry of Left, Center, Right, Top and Bottom, and ReadValue gathers every block of a value
 * chain into one list. Combine turns that list into a horizontal and a vertical entry, padding a
 * single value with Center, swapping keyword pairs written vertical-first and converting keywords
 * to 0%, 50% or 100%. The default is 50% 50%.
 */
using System.Collections.Generic;

internal sealed class ObjectPositionHandler : TypeNameReader
{
    private static Registry<ValueBase> knownValues;

    static ObjectPositionHandler()
    {
        knownValues = new Registry<ValueBase>();
        knownValues.Register(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        knownValues.Register(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.Center);
        knownValues.Register(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
        knownValues.Register(StringDecoder.DecodeString(312694361), ValueCatalog.StandardProperties.Top);
        knownValues.Register(StringDecoder.DecodeString(312694383), ValueCatalog.StandardProperties.Bottom);
    }

    public override string SettingName()
    {
        return StringDecoder.DecodeString(312676169);
    }

    public override CssProperty Kind()
    {
        return CssProperty.ObjectPosition;
    }

    public override bool IsMultiValued()
    {
        return false;
    }

    /// <summary>
    /// Builds a fresh list on each call, so callers never share the default instance.
    /// </summary>
    public override ValueBase DefaultValue()
    {
        // return default value
        OptionList collection = new OptionList();
        collection.Add(ValueCatalog.StandardProperties.FiftyPercent);
        collection.Add(ValueCatalog.StandardProperties.FiftyPercent);
        return collection;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownValues;
    }

    /// <summary>
    /// Reads one value per block by following GetNext until it returns null. The do-while reads the
    /// first block unconditionally, so it must not be null. Example: "right bottom" gives [Right,
    /// Bottom].
    /// </summary>
    public override ValueBase ReadValue(Context2 atciBlock, ParseContext uTF8Context)
    {
        OptionList collection = new OptionList();
        do
        {
            collection.Add(base.ReadValue(atciBlock, uTF8Context));
            atciBlock = atciBlock.GetNext();
        }
        while (atciBlock != null);
        return collection;
    }

    /// <summary>
    /// Expects an OptionList with at least one item. Example: [Top] is padded to [Top, Center],
    /// takes the swap branch and ends as [50%, 0%].
    /// </summary>
    public override ValueBase Combine(IDocumentContainer definition, ParseContext environment, string name, ItemTable dependencies,
        ValueBase value, int v)
    {
        var items = new List<ValueBase>((OptionList) value);
        if (items.Count == 1)
        {
            items.Add(ValueCatalog.StandardProperties.Center);
        }

        // If either item fails IsMatchingType, the order is kept as written. Example: [Right, 20%]
        // gives [100%, 20%], but [Top, 10%] throws because NormalizeHorizontal rejects Top.
        if (!this.IsMatchingType(items[0]) || !this.IsMatchingType(items[1]))
        {
            items[0] = this.NormalizeHorizontal(items[0]);
            items[1] = this.NormalizeVertical(items[1]);
        }
        else if (items[0] == ValueCatalog.StandardProperties.Left || items[0] == ValueCatalog.StandardProperties.Right ||
                 items[1] == ValueCatalog.StandardProperties.Top || items[1] == ValueCatalog.StandardProperties.Bottom)
        {
            items[0] = this.NormalizeHorizontal(items[0]);
            items[1] = this.NormalizeVertical(items[1]);
        }
        else if (items[0] == ValueCatalog.StandardProperties.Top || items[0] == ValueCatalog.StandardProperties.Bottom ||
                 items[1] == ValueCatalog.StandardProperties.Left || items[1] == ValueCatalog.StandardProperties.Right)
        {
            // Vertical-first pairs are swapped. Example: [Bottom, Left] gives [0%, 100%].
            var inverseVerticalValue = this.NormalizeHorizontal(items[1]);
            var inverseHorizontalValue = this.NormalizeVertical(items[0]);
            items[0] = inverseVerticalValue;
            items[1] = inverseHorizontalValue;
        }
        else
        {
            // With the five registered keywords, this branch handles pairs such as [Center,
            // Center], which give [50%, 50%].
            items[0] = this.NormalizeHorizontal(items[0]);
            items[1] = this.NormalizeVertical(items[1]);
        }

        return new OptionList(items);
    }

    /// <summary>
    /// Maps Left to 0%, Center to 50% and Right to 100%. Any other matching keyword, such as Top,
    /// throws a name error built from its display text, and a value that fails IsMatchingType is
    /// returned unchanged.
    /// </summary>
    private ValueBase NormalizeHorizontal(ValueBase value)
    {
        if (this.IsMatchingType(value))
        {
            if (value == ValueCatalog.StandardProperties.Left)
            {
                return ValueCatalog.StandardProperties.ZeroPercent;
            }

            if (value == ValueCatalog.StandardProperties.Center)
            {
                return ValueCatalog.StandardProperties.FiftyPercent;
            }

            if (value == ValueCatalog.StandardProperties.Right)
            {
                return ValueCatalog.StandardProperties.HundredPercent;
            }

            throw ErrorFactory.CreateNameError(value.ToDisplayString());
        }

        return value;
    }

    /// <summary>
    /// Maps Top to 0%, Center to 50% and Bottom to 100%. Any other matching keyword throws, and a
    /// value that fails IsMatchingType passes through unchanged.
    /// </summary>
    private ValueBase NormalizeVertical(ValueBase value)
    {
        if (this.IsMatchingType(value))
        {
            if (value == ValueCatalog.StandardProperties.Top)
            {
                return ValueCatalog.StandardProperties.ZeroPercent;
            }

            if (value == ValueCatalog.StandardProperties.Center)
            {
                return ValueCatalog.StandardProperties.FiftyPercent;
            }

            if (value == ValueCatalog.StandardProperties.Bottom)
            {
                return ValueCatalog.StandardProperties.HundredPercent;
            }

            throw ErrorFactory.CreateNameError(value.ToDisplayString());
        }

        return value;
    }
}
