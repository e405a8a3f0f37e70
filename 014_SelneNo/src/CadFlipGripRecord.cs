/*
 * Represents a BLOCKFLIPGRIP object that owns a list of CadObjectBase entries, starting empty, and
 * dispatches itself to VisitCadFlipGripRecord.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

#pragma warning disable CS1591

[Label]
internal sealed class CadFlipGripRecord : CadEntityRegistrar2
{
    private List<CadObjectBase> blockRecords;

    public CadFlipGripRecord()
    {
        this.SetObjectType(CadConsts.CadObjectTypeName.BLOCKFLIPGRIP);
        this.blockRecords = new List<CadObjectBase>();
    }

    public List<CadObjectBase> BlockRecords()
    {
        return this.blockRecords;
    }

    /// <summary>
    /// Replaces the list reference, so a null value would be returned as is by BlockRecords.
    /// </summary>
    public void SetBlockRecords(List<CadObjectBase> value)
    {
        this.blockRecords = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitCadFlipGripRecord(this);
    }
}
