/*
 * Reads one or more position values and normalizes them into a horizontal, vertical pair. The
 * keywords left, center, right, top and bottom become 0%, 50% or 100%, and a pair written vertical
 * first is swapped. Keywords are held in a static registry; the default value is two zero
 * percents, and the value is not editable.
 */
using System.Collections.Generic;

internal sealed class ShapeConnectorMapping : TypeNameReader
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor.
    /// </summary>
    private static Registry<ValueBase> knownTypes;

    static ShapeConnectorMapping()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Add(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        knownTypes.Add(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.Center);
        knownTypes.Add(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
        knownTypes.Add(StringDecoder.DecodeString(312694361), ValueCatalog.StandardProperties.Top);
        knownTypes.Add(StringDecoder.DecodeString(312694383), ValueCatalog.StandardProperties.Bottom);
    }

    /// <summary>
    /// The name of the element
    /// </summary>
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675741);
    }

    public override CssProperty GetTextPosition()
    {
        return CssProperty.FitPosition;
    }

    public override bool IsEditable()
    {
        return false;
    }

    public override ValueBase CreateDefault()
    {
        OptionList list = new OptionList();
        list.Add(ValueCatalog.StandardProperties.ZeroPercent);
        list.Add(ValueCatalog.StandardProperties.ZeroPercent);
        return list;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }

    /// <summary>
    /// Reads one value per context in the chain; the do loop always reads the first context before
    /// following GetNext.
    /// </summary>
    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        OptionList list = new OptionList();
        do
        {
            list.Add(base.ReadValue(context, parseContext));
            context = context.GetNext();
        }
        while (context != null);
        return list;
    }

    public override ValueBase NormalizePair(IDocumentContainer container, ParseContext parseContext, string name, ItemTable table, ValueBase value, int index)
    {
        List<ValueBase> values = new List<ValueBase>((OptionList)value);
        // A single value is paired with center; for example, left becomes left center, which gives
        // 0% and 50%.
        if (values.Count == 1)
        {
            values.Add(ValueCatalog.StandardProperties.Center);
        }

        // If either item is not a keyword, both are mapped in place and non-keywords pass through
        // unchanged.
        if (!this.IsKeyword(values[0]) || !this.IsKeyword(values[1]))
        {
            values[0] = this.ToHorizontalPosition(values[0]);
            values[1] = this.ToVerticalPosition(values[1]);
        }
        else if (ReferenceEquals(values[0], ValueCatalog.StandardProperties.Left)
            || ReferenceEquals(values[0], ValueCatalog.StandardProperties.Right)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Top)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Bottom))
        {
            values[0] = this.ToHorizontalPosition(values[0]);
            values[1] = this.ToVerticalPosition(values[1]);
        }
        else if (ReferenceEquals(values[0], ValueCatalog.StandardProperties.Top)
            || ReferenceEquals(values[0], ValueCatalog.StandardProperties.Bottom)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Left)
            || ReferenceEquals(values[1], ValueCatalog.StandardProperties.Right))
        {
            // Vertical first: for example, top left gives horizontal from left (0%) and vertical
            // from top (0%), and bottom right gives 100% and 100%.
            ValueBase horizontal = this.ToHorizontalPosition(values[1]);
            ValueBase vertical = this.ToVerticalPosition(values[0]);
            values[0] = horizontal;
            values[1] = vertical;
        }
        else
        {
            // Remaining keyword pairs, such as center center, map in place to 50% and 50%.
            values[0] = this.ToHorizontalPosition(values[0]);
            values[1] = this.ToVerticalPosition(values[1]);
        }

        return new OptionList(values);
    }

    private ValueBase ToHorizontalPosition(ValueBase value)
    {
        if (!this.IsKeyword(value))
        {
            return value;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Left))
        {
            return ValueCatalog.StandardProperties.ZeroPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Center))
        {
            return ValueCatalog.StandardProperties.FiftyPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Right))
        {
            return ValueCatalog.StandardProperties.HundredPercent;
        }

        // A keyword that is not horizontal, such as top here, throws a name error; for example,
        // left left reaches the second branch and throws in ToVerticalPosition.
        throw ErrorFactory.CreateNameError(value.ToDisplayString());
    }

    private ValueBase ToVerticalPosition(ValueBase value)
    {
        if (!this.IsKeyword(value))
        {
            return value;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Top))
        {
            return ValueCatalog.StandardProperties.ZeroPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Center))
        {
            return ValueCatalog.StandardProperties.FiftyPercent;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Bottom))
        {
            return ValueCatalog.StandardProperties.HundredPercent;
        }

        throw ErrorFactory.CreateNameError(value.ToDisplayString());
    }
}
