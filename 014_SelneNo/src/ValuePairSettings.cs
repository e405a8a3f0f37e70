/// <summary>
/// Reads two numeric values by name from a named group's children, and can write them back into the
/// same children or build a new group holding them. FromSource must create the instance for
/// ApplyToSource to work, because only FromSource sets source.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ValuePairSettings
{
    [Serialized]
    private NamedGroupRecord source;

    private double firstValue;
    private double secondValue;
    /// <summary>
    /// <para>&#1050;&#1086;&#1085;&#1089;&#1090;&#1088;&#1091;&#1082;&#1090;&#1086;&#1088; &#1082;&#1083;&#1072;&#1089;&#1089;&#1072;</para>
    /// </summary>
    public ValuePairSettings()
    {
    }

    [Serialized]
    public double FirstValue
    {
        get { return this.firstValue; }
        set { this.firstValue = value; }
    }

    [Serialized]
    public double SecondValue
    {
        get { return this.secondValue; }
        set { this.secondValue = value; }
    }

    /// <summary>
    /// Scans every child and matches its handler text against two names. A matching NumberProperty
    /// or EmfPlusDoubleRecord supplies the value. If several children match, the last one wins.
    /// Values with no match stay 0.
    /// </summary>
    public static ValuePairSettings FromSource(NamedGroupRecord source)
    {
        ValuePairSettings settings = new ValuePairSettings();

        for (int i = 0; i < source.GetChildren().Length; i++)
        {
            WmfObjectBase child = source.GetChildren()[i];
            string name = child.GetHandler().GetText();
            if (name == StringTable.GetString(1522714677))
            {
                if (child is NumberProperty)
                    settings.FirstValue = ((NumberProperty)child).ayka();

                if (child is EmfPlusDoubleRecord)
                    settings.FirstValue = ((EmfPlusDoubleRecord)child).GetWeight();
            }
            else if (name == StringTable.GetString(1522722038))
            {
                if (child is NumberProperty)
                    settings.SecondValue = ((NumberProperty)child).ayka();

                if (child is EmfPlusDoubleRecord)
                    settings.SecondValue = ((EmfPlusDoubleRecord)child).GetWeight();
            }
        }

        settings.source = source;
        return settings;
    }

    /// <summary>
    /// Updates the matching children in place and adds none, so a value whose child is missing is
    /// not written.
    /// </summary>
    internal void ApplyToSource()
    {
        for (int i = 0; i < this.source.GetChildren().Length; i++)
        {
            WmfObjectBase child = this.source.GetChildren()[i];
            string name = child.GetHandler().GetText();
            if (name == StringTable.GetString(1522714677))
            {
                if (child is NumberProperty)
                    ((NumberProperty)child).aykb(this.FirstValue);

                if (child is EmfPlusDoubleRecord)
                    ((EmfPlusDoubleRecord)child).SetWeight(this.FirstValue);
            }
            else if (name == StringTable.GetString(1522722038))
            {
                if (child is NumberProperty)
                    ((NumberProperty)child).aykb(this.SecondValue);

                if (child is EmfPlusDoubleRecord)
                    ((EmfPlusDoubleRecord)child).SetWeight(this.SecondValue);
            }
        }
    }

    /// <summary>
    /// Builds a fresh group with NumberProperty children; the result is not attached to source.
    /// </summary>
    internal WmfObjectBase CreateItem()
    {
        return CreateNode(StringTable.GetString(1522727330), FirstValue, SecondValue, false);
    }

    /// <summary>
    /// useDouble chooses EmfPlusDoubleRecord children; otherwise NumberProperty children are used.
    /// The two children use the same names that FromSource and ApplyToSource match, first value
    /// first.
    /// </summary>
    public static NamedGroupRecord CreateNode(string name, double first, double second, bool useDouble)
    {
        WmfObjectBase[] children;
        if (useDouble)
        {
            EmfPlusDoubleRecord firstItem = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522714677)));
            firstItem.SetWeight(first);
            EmfPlusDoubleRecord secondItem = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522722038)));
            secondItem.SetWeight(second);
            children = new WmfObjectBase[] { firstItem, secondItem };
        }
        else
        {
            NumberProperty firstItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714677)));
            firstItem.aykb(first);
            NumberProperty secondItem = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722038)));
            secondItem.aykb(second);
            children = new WmfObjectBase[] { firstItem, secondItem };
        }

        return new NamedGroupRecord(new PrefixedValue(name), new PrefixedValue(StringTable.GetString(1522721805)), StringTable.GetString(1523033245), children);
    }
}
