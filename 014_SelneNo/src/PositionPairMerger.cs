using System.Collections.Generic;

/// <summary>
/// Resolves a horizontal and vertical position pair.
/// </summary>
internal sealed class PositionPairMerger : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static PositionPairMerger()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.Left);
        entries.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.Center);
        entries.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.Right);
        entries.Set(StringTable.GetString(1522928310), CssValues.CssValueSet.Top);
        entries.Set(StringTable.GetString(1522928312), CssValues.CssValueSet.Bottom);
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public override string Label
    {
        get { return StringTable.GetString(1522946314); }
    }

    /// <summary>
    /// Gets the property.
    /// </summary>
    public override CssProperty2 Mode
    {
        get { return CssProperty2.FitPosition; }
    }

    /// <summary>
    /// Gets a value indicating whether the value may repeat.
    /// </summary>
    public override bool SupportsRepeat
    {
        get { return false; }
    }

    /// <summary>
    /// Creates the default value.
    /// </summary>
    /// <returns>Returns the default pair.</returns>
    public override ValueCodeBase CreateDefaultValue()
    {
        var result = new ValueList();
        result.Add(CssValues.CssValueSet.ZeroPercent);
        result.Add(CssValues.CssValueSet.ZeroPercent);
        return result;
    }

    /// <summary>
    /// Gets the keyword entries.
    /// </summary>
    /// <returns>Returns the entries.</returns>
    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Resolves the node and its following nodes into a list.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="resolver">The resolver.</param>
    /// <returns>Returns the list of values.</returns>
    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        var result = new ValueList();
        do
        {
            result.Add(base.ResolveToken(node, resolver));
            node = node.GetFirstChild();
        }
        while (node != null);

        return result;
    }

    /// <summary>
    /// Turns the pair into a horizontal and a vertical value.
    /// </summary>
    /// <param name="node">The style node.</param>
    /// <param name="resolver">The resolver.</param>
    /// <param name="name">The property name.</param>
    /// <param name="scope">The scope.</param>
    /// <param name="value">The value list.</param>
    /// <param name="index">The index.</param>
    /// <returns>Returns the merged pair.</returns>
    public override ValueCodeBase MergePairs(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
    {
        var values = new List<ValueCodeBase>((ValueList)value);
        if (values.Count == 1)
        {
            values.Add(CssValues.CssValueSet.Center);
        }

        bool swap = this.IsKeyword(values[0])
            && this.IsKeyword(values[1])
            && !(IsHorizontalEdge(values[0]) || IsVerticalEdge(values[1]))
            && (IsVerticalEdge(values[0]) || IsHorizontalEdge(values[1]));

        if (swap)
        {
            ValueCodeBase horizontal = this.ToHorizontal(values[1]);
            ValueCodeBase vertical = this.ToVertical(values[0]);
            values[0] = horizontal;
            values[1] = vertical;
        }
        else
        {
            values[0] = this.ToHorizontal(values[0]);
            values[1] = this.ToVertical(values[1]);
        }

        return new ValueList(values);
    }

    private static bool IsHorizontalEdge(ValueCodeBase value)
    {
        return ReferenceEquals(value, CssValues.CssValueSet.Left) || ReferenceEquals(value, CssValues.CssValueSet.Right);
    }

    private static bool IsVerticalEdge(ValueCodeBase value)
    {
        return ReferenceEquals(value, CssValues.CssValueSet.Top) || ReferenceEquals(value, CssValues.CssValueSet.Bottom);
    }

    private ValueCodeBase ToHorizontal(ValueCodeBase value)
    {
        if (this.IsKeyword(value))
        {
            if (ReferenceEquals(value, CssValues.CssValueSet.Left))
            {
                return CssValues.CssValueSet.ZeroPercent;
            }

            if (ReferenceEquals(value, CssValues.CssValueSet.Center))
            {
                return CssValues.CssValueSet.FiftyPercent;
            }

            if (ReferenceEquals(value, CssValues.CssValueSet.Right))
            {
                return CssValues.CssValueSet.HundredPercent;
            }

            throw ErrorFactory.InvalidValue(value.Serialize());
        }

        return value;
    }

    private ValueCodeBase ToVertical(ValueCodeBase value)
    {
        if (this.IsKeyword(value))
        {
            if (ReferenceEquals(value, CssValues.CssValueSet.Top))
            {
                return CssValues.CssValueSet.ZeroPercent;
            }

            if (ReferenceEquals(value, CssValues.CssValueSet.Center))
            {
                return CssValues.CssValueSet.FiftyPercent;
            }

            if (ReferenceEquals(value, CssValues.CssValueSet.Bottom))
            {
                return CssValues.CssValueSet.HundredPercent;
            }

            throw ErrorFactory.InvalidValue(value.Serialize());
        }

        return value;
    }
}
