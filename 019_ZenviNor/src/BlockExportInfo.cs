/*
 * Holds the name, block table, block entity, layout and entity mode of one exported block; the
 * mode starts Undefined.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class BlockExportInfo
{
    #region Fields

    public string BlockName;
    public CadBlockTableObject BlockTable;
    public CadBlockEntity BlockEntity;
    public CadLayout Layout;
    public EntityModeKind Kind = EntityModeKind.Undefined;

    #endregion
}
