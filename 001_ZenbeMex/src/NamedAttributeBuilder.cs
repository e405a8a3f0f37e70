/// <summary>
/// Extends the CompoundFilter result: when the base result is non-null, each of the right, left and
/// extra keys found in it is added to a RuleSink, in that order, as a NamedAttribute named key plus
/// a fixed suffix and valued by dosx().
/// </summary>
internal abstract class NamedAttributeBuilder : CompoundFilter
{
    protected NamedAttributeBuilder(string first, string second, string third,
        string fourth)
        : base(first, second, third, fourth)
    {
    }

    internal override PropertyBag5 BuildResult(ArgumentList3 arguments, bool firstFlag,
        bool secondFlag)
    {
        var attrs = base.BuildResult(arguments, firstFlag, secondFlag);
        // A null base result passes through unchanged.
        if (attrs == null)
            return null;

        var sink = new RuleSink(attrs);
        this.AddOriginals(sink, attrs);
        return sink.afsl();
    }

    private void AddOriginals(RuleSink sink, PropertyBag5 attrs)
    {
        AddOriginal(sink, attrs, this.GetRightKey());
        AddOriginal(sink, attrs, this.GetLeftKey());
        AddOriginal(sink, attrs, this.GetExtraKey());
    }

    private static void AddOriginal(RuleSink sink, PropertyBag5 attrs, string key)
    {
        var prop = attrs[key];
        if (prop != null)
        {
            sink.afsj(new NamedAttribute(key + StringTable2.Lookup(-2076441661), prop.dosx(), false));
        }
    }
}
