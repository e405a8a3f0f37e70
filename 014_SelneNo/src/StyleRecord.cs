using System.Collections.Generic;

/// <summary>
/// Represents AcDbSectionViewStyle
/// Section View Style Type.
/// </summary>
[Tag]
internal sealed class StyleRecord : EntityWithChildren
{
    /// <summary>
    ///  Identifier Definitions list
    /// </summary>
    private List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="StyleRecord" /> class.
    /// </summary>
    public StyleRecord()
    {
        // The object type is set before the columns are registered.
        SetStyleRef(ObjectType.ACDBSECTIONVIEWSTYLE);
        string defaultValue = "Standard";
        // All three group codes start with the value "Standard".
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, defaultValue);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, defaultValue);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, defaultValue);
        // Entries start as an empty list, so GetEntries returns null only after SetEntries is
        // given null.
        SetEntries(new List<KeyValuePair<CadGroupCode, ValueDescriptorBase>>());
    }

    /// <summary>
    /// Represents Identifier Definitions in Tag list
    /// </summary>
    public List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> GetEntries() => entries;

    /// <summary>
    /// Stores the caller's list reference, so later changes to that list show here.
    /// </summary>
    public void SetEntries(List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> value) => entries = value;

    /// <inheritdoc />
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor) => visitor.VisitRecord111(this);
}
