internal sealed partial class GridElementSet : StyleBase
{
    /// <summary>
    /// A factory that wraps the given CssStyle in a new GridElementSet on every call.
    /// </summary>
    internal static GridElementSet Create(CssStyle a)
    {
        GridElementSet b = new GridElementSet(a);
        
        return b;
    }
    
    /// <summary>
    /// Builds a new GridTemplateAreas from this style's registry on each call. Nothing is cached.
    /// </summary>
    public GridTemplateAreas GetStyleSet()
    {
        GridTemplateAreas a = GridTemplateAreas.Create(GetRegistry());
        return a;
    }
    
    /// <summary>
    /// Each Get…Element method reads one CssProperty value and wraps it with the matching type's
    /// Create, building a fresh object per call.
    /// </summary>
    public ExpressionOperands GetColumnElement()
    {
        ExpressionOperands a = ExpressionOperands.Create(GetValue(CssProperty.GridColumn));
        return a;
    }
    
    public OperandList GetColumnsElement()
    {
        OperandList a = OperandList.Create(GetValue(CssProperty.GridColumns));
        return a;
    }
    
    /// <summary>
    /// Like GetStyleSet, this builds from the whole registry rather than from a single property
    /// value.
    /// </summary>
    public GridRowLayout GetRootNode()
    {
        GridRowLayout a = GridRowLayout.Create(GetRegistry());
        return a;
    }
    
    public ExpressionOperands GetRowElement()
    {
        ExpressionOperands a = ExpressionOperands.Create(GetValue(CssProperty.GridRow));
        return a;
    }
    
    public OperandList GetRowsElement()
    {
        OperandList a = OperandList.Create(GetValue(CssProperty.GridRows));
        return a;
    }
    
    public SpecialTypeHandle GetCellElement()
    {
        SpecialTypeHandle a = SpecialTypeHandle.Create(GetValue(CssProperty.GridCell));
        return a;
    }
    
    public StringListValue GetTemplateElement()
    {
        StringListValue a = StringListValue.Create(GetValue(CssProperty.GridTemplate));
        return a;
    }
}
