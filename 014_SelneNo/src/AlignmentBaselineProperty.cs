/// <summary>
/// Baseline alignment
/// </summary>
internal sealed class AlignmentBaselineProperty : PropertyBase
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor, this table maps each of
    /// the twelve accepted alignment-baseline keywords to its value object.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> lookupTable;

    /// <summary>
    /// Runs once before the class is first used, so the table is complete before any GetLookupTable
    /// call returns it.
    /// </summary>
    static AlignmentBaselineProperty()
    {
        lookupTable = new NamedDictionary<ValueCodeBase>();
        lookupTable.Set("sub", CssValues.CssValueSet.Sub);
        lookupTable.Set("super", CssValues.CssValueSet.Super);
        lookupTable.Set("baseline", CssValues.CssValueSet.Baseline);
        lookupTable.Set("before-edge", CssValues.CssValueSet.BeforeEdge);
        lookupTable.Set("text-before-edge", CssValues.CssValueSet.TextBeforeEdge);
        lookupTable.Set("middle", CssValues.CssValueSet.Middle);
        lookupTable.Set("central", CssValues.CssValueSet.Central);
        lookupTable.Set("after-edge", CssValues.CssValueSet.AfterEdge);
        lookupTable.Set("text-after-edge", CssValues.CssValueSet.TextAfterEdge);
        lookupTable.Set("ideographic", CssValues.CssValueSet.Ideographic);
        lookupTable.Set("alphabetic", CssValues.CssValueSet.Alphabetic);
        lookupTable.Set("hanging", CssValues.CssValueSet.Hanging);
    }
    
    public AlignmentBaselineProperty()
    {
    }
    
    /// <summary>
    /// Gets the alignment baseline element name.
    /// </summary>
    public override string GetPropertyName()
    {
        // The hyphenated CSS name; GetPropertyId returns the matching CssProperty2 member for the
        // same property.
        return "alignment-baseline";
    }
    
    public override CssProperty2 GetPropertyId()
    {
        return CssProperty2.AlignmentBaseline;
    }
    
    public override bool IsInherited()
    {
        return false;
    }
    
    /// <summary>
    /// The default is baseline.
    /// </summary>
    public override ValueCodeBase GetDefaultValue()
    {
        // The same CssValueSet.Baseline object is stored under the "baseline" keyword, so a parsed
        // "baseline" and the default are the same reference.
        return CssValues.CssValueSet.Baseline;
    }
    
    public override NamedDictionary<ValueCodeBase> GetLookupTable()
    {
        // Every instance hands back the same static table rather than building its own.
        return AlignmentBaselineProperty.lookupTable;
    }
}
