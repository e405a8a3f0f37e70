/// <summary>
/// Holds a style data collection, an optional primary and secondary ChartFormulaData that are each
/// created on the first GetOrCreate call, a linked style value, and revision info from its base.
/// DeepCopy gives a copy that owns its own clones of these parts.
/// </summary>
internal sealed class FormatState : BaseEntity
{
    internal FormatState(AxisKind2 section)
    {
        styleData = new NodeCollection2(section);
    }

    internal FormatState(NodeCollection2 sectionProps)
    {
        styleData = sectionProps;
    }

    /// <summary>
    /// Makes copy of the instance.
    /// </summary>
    internal FormatState DeepCopy()
    {
        // MemberwiseClone carries linkedStyle over unchanged; the style data, any formula data
        // present and the revision info are then replaced by clones.
        FormatState res = (FormatState)MemberwiseClone();
        res.styleData = styleData.Clone();
        if (primary != null)
            res.primary = primary.Clone();
        if (secondary != null)
            res.secondary = secondary.Clone();
        res.SetRevisionInfo(this.CloneRevisionInfo());
        return res;
    }

    internal void ClearPrimary()
    {
        // Returns early when there is no primary or its text is empty; only a primary with text is
        // dropped, and then any revision info is cleared as well.
        if (HasPrimaryText())
            return;

        primary = null;

        if (GetRevisionInfo() != null)
            GetRevisionInfo().Clear();
    }

    internal ChartFormulaData GetOrCreatePrimary()
    {
        if (primary == null)
            primary = new ChartFormulaData();
        return primary;
    }

    internal bool HasPrimaryText()
    {
        // True when primary is null or its text has no characters.
        return primary == null || !StringHelper.HasChars(primary.GetText());
    }

    internal ChartFormulaData GetOrCreateSecondary()
    {
        if (secondary == null)
            secondary = new ChartFormulaData();
        return secondary;
    }

    internal NodeCollection2 GetStyleData()
    {
        return styleData;
    }

    internal ChartSeriesFlags GetLinkedStyle()
    {
        return linkedStyle;
    }

    internal void SetLinkedStyle(ChartSeriesFlags value)
    {
        linkedStyle = value;
    }

    private ChartFormulaData primary;
    private ChartFormulaData secondary;
    private NodeCollection2 styleData;
    private ChartSeriesFlags linkedStyle;
}
