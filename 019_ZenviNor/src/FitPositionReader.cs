/*
 * Parses and resolves a two-part fit position into a horizontal and vertical pair of percentages.
 * CreateExpression collects each value in the accessor chain into a NodeList. ResolveExpression
 * pads a single value with Center and works out which entry is horizontal and which is vertical.
 * It then turns keywords into 0%, 50% or 100%. Values for which IsIntegerKind is false pass
 * through unchanged. The default is 0% 0%.
 */
using System.Collections.Generic;

/// <summary>
/// Reads the two-part fit position value, ordering it as horizontal then vertical.
/// </summary>
internal sealed class FitPositionReader : SymbolReferenceReader
{
    /// <summary>
    /// One registry is filled once in the static constructor, and CreateLookup hands the same
    /// instance to every caller.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static FitPositionReader()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Register(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Left);
        lookup.Register(ResourceStrings2.GetString(-923304159), StyleCatalog.Primitives2.Center);
        lookup.Register(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.Right);
        lookup.Register(ResourceStrings2.GetString(-923524699), StyleCatalog.Primitives2.Top);
        lookup.Register(ResourceStrings2.GetString(-923347557), StyleCatalog.Primitives2.Bottom);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512290);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.FitPosition;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        NodeList list = new NodeList();
        list.Add(StyleCatalog.Primitives2.Percent0);
        list.Add(StyleCatalog.Primitives2.Percent0);
        return list;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        NodeList list = new NodeList();
        // The loop runs at least once, so the first accessor must not be null; each link in the
        // chain adds one entry.
        do
        {
            list.Add(base.CreateExpression(accessor, resolver));
            accessor = accessor.GetNext();
        }
        while (accessor != null);
        return list;
    }

    public override CodedValue ResolveExpression(IResourceStore resources, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index)
    {
        // The value must be a NodeList, or the cast throws. An empty list fails at values[0].
        // Entries past the second are copied through unchanged.
        List<CodedValue> values = new List<CodedValue>((NodeList)value);
        if (values.Count == 1)
        {
            values.Add(StyleCatalog.Primitives2.Center);
        }

        // If either value fails IsIntegerKind, the pair keeps its given order. Otherwise Left or
        // Right first, or Top or Bottom second, also keeps the order. Top or Bottom first, or Left
        // or Right second, swaps the pair. Example: "left top" keeps its order and gives (0%, 0%).
        if (!IsIntegerKind(values[0]) || !IsIntegerKind(values[1]))
        {
            values[0] = ResolveHorizontal(values[0]);
            values[1] = ResolveVertical(values[1]);
        }
        else if (ReferenceEquals(values[0], StyleCatalog.Primitives2.Left)
            || ReferenceEquals(values[0], StyleCatalog.Primitives2.Right)
            || ReferenceEquals(values[1], StyleCatalog.Primitives2.Top)
            || ReferenceEquals(values[1], StyleCatalog.Primitives2.Bottom))
        {
            values[0] = ResolveHorizontal(values[0]);
            values[1] = ResolveVertical(values[1]);
        }
        else if (ReferenceEquals(values[0], StyleCatalog.Primitives2.Top)
            || ReferenceEquals(values[0], StyleCatalog.Primitives2.Bottom)
            || ReferenceEquals(values[1], StyleCatalog.Primitives2.Left)
            || ReferenceEquals(values[1], StyleCatalog.Primitives2.Right))
        {
            // Example: a lone Top is padded to [Top, Center]. The horizontal part comes from
            // Center (50%) and the vertical part from Top (0%), giving (50%, 0%).
            CodedValue horizontal = ResolveHorizontal(values[1]);
            CodedValue vertical = ResolveVertical(values[0]);
            values[0] = horizontal;
            values[1] = vertical;
        }
        else
        {
            values[0] = ResolveHorizontal(values[0]);
            values[1] = ResolveVertical(values[1]);
        }
        return new NodeList((IList<CodedValue>)values);
    }

    private CodedValue ResolveHorizontal(CodedValue value)
    {
        // Values that fail IsIntegerKind are returned as they are. Any keyword other than the
        // three below, such as Top here, throws an argument error built from its name.
        if (!IsIntegerKind(value))
        {
            return value;
        }
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Left))
        {
            return StyleCatalog.Primitives2.Percent0;
        }
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Center))
        {
            return StyleCatalog.Primitives2.Percent50;
        }
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Right))
        {
            return StyleCatalog.Primitives2.Percent100;
        }
        throw CharTables.CreateArgumentError(value.BuildName());
    }

    private CodedValue ResolveVertical(CodedValue value)
    {
        if (!IsIntegerKind(value))
        {
            return value;
        }
        // Mirrors ResolveHorizontal for the vertical axis: Top, Center and Bottom map to 0%, 50%
        // and 100%, and Left or Right here throws.
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Top))
        {
            return StyleCatalog.Primitives2.Percent0;
        }
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Center))
        {
            return StyleCatalog.Primitives2.Percent50;
        }
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Bottom))
        {
            return StyleCatalog.Primitives2.Percent100;
        }
        throw CharTables.CreateArgumentError(value.BuildName());
    }
}
