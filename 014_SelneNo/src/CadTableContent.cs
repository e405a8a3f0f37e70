using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadTableContent : CadEntity8
{
    #region Constructors

    public CadTableContent()
    {
        // The type name is set before any content so the entity identifies as table content.
        SetObjectType(CadConsts.CadObjectTypeName.TABLECONTENT);

        // All four lists start empty, so the getters never return null unless a setter stores
        // null.
        m_topTableContent = new System.Collections.Generic.List<CadEntityValue>();
        m_longTableContent = new System.Collections.Generic.List<CadEntityValue>();
        m_cellTableContent = new System.Collections.Generic.List<CadEntityValue>();
        m_dictionaryTableContent = new System.Collections.Generic.List<CadEntityValue>();
    }

    #endregion
    #region Properties
    /// <summary>
    /// Rows are stored in the dictionary list. Each accessor maps to a differently named field, so
    /// a mismatch here swaps content kinds.
    /// </summary>
    public System.Collections.Generic.List<CadEntityValue> GetRows()
    {
        return m_dictionaryTableContent;
    }

    /// <summary>
    /// The list is stored as given and not copied, so later changes by the caller are seen here.
    /// </summary>
    public void SetRows(System.Collections.Generic.List<CadEntityValue> value)
    {
        m_dictionaryTableContent = value;
    }

    /// <summary>
    /// Columns are kept in the cell list.
    /// </summary>
    public System.Collections.Generic.List<CadEntityValue> GetColumns()
    {
        return m_cellTableContent;
    }

    public void SetColumns(System.Collections.Generic.List<CadEntityValue> value)
    {
        m_cellTableContent = value;
    }

    /// <summary>
    /// Cells are kept in the long list.
    /// </summary>
    public System.Collections.Generic.List<CadEntityValue> GetCells()
    {
        return m_longTableContent;
    }

    public void SetCells(System.Collections.Generic.List<CadEntityValue> value)
    {
        m_longTableContent = value;
    }

    /// <summary>
    /// Borders are kept in the top list.
    /// </summary>
    public System.Collections.Generic.List<CadEntityValue> GetBorders()
    {
        return m_topTableContent;
    }

    public void SetBorders(System.Collections.Generic.List<CadEntityValue> value)
    {
        m_topTableContent = value;
    }
    #endregion
    /// <summary>
    /// Gets or sets the top table content.
    /// </summary>
    /// <value>The top table content.</value>
    private System.Collections.Generic.List<CadEntityValue> m_topTableContent;
    /// <summary>
    /// Gets or sets the long table content.
    /// </summary>
    /// <value>The long table content.</value>
    private System.Collections.Generic.List<CadEntityValue> m_longTableContent;
    /// <summary>
    /// Gets or sets the cell table content.
    /// </summary>
    /// <value>The cell table content.</value>
    private System.Collections.Generic.List<CadEntityValue> m_cellTableContent;
    /// <summary>
    /// Gets or sets the dictionary table content.
    /// </summary>
    /// <value>The dictionary table content.</value>
    private System.Collections.Generic.List<CadEntityValue> m_dictionaryTableContent;


    /// <summary>
    /// Dispatches to VisitEntity15, which handles this entity type in the visitor.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity15(this);
    }
}
