namespace Aspose.Cells.GridDesktop.Data;
/// <summary>
/// Default starts at one, so zero is not a named member and a default-initialized field holds no
/// declared value.
/// </summary>
public enum GridTextCrossType
{
    /// <summary>
    ///Review the cell height to ensure displaying all the content of the cell.
    ///</summary>
    Default = 1,
    /// <summary>
    ///Depend on the cell height property.
    ///</summary>
    CrossKeep,
    /// <summary>
    ///No need to consider the cell height property.
    ///</summary>
    CrossOverride,
    StrictInCell
}
