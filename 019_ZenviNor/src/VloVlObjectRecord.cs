/*
 * Writes a VLO_VL object into the BitWriter5 given at construction. Close appends the object's
 * primary link bits, records an end position, appends the secondary link and then marks the object
 * complete in the context. OnInitialize writes every entry of the handle list. That list is empty
 * from the constructor and CollectReferences adds nothing, so no handles are written unless a
 * derived class fills it.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Handles the writing of a Vlo_Vl object.
/// </summary>
internal class VloVlObjectRecord : CadObjectRecord3
{
    private readonly CadVloVlObject _obj;
    List<HandleEntry> _vloHandles;

    public VloVlObjectRecord(BitWriter5 writer, CadVloVlObject vloVlObj, DimensionData dimensionData)
        : base(AcDbObjectType.VLO_VL, dimensionData)
    {
        this.SetBuffer(writer);
        this._obj = vloVlObj;
        this.SetHandleList(new List<HandleEntry>());
    }

    public override void Close()
    {
        this.GetBuffer().AppendBits(this._obj.GetPrimaryLink());
        // The end position is taken between the two links, one past the position after the primary
        // link. For example, a position of 200 gives 201.
        this.SetEndPosition(this.GetBuffer().GetPosition() + 1L);
        this.GetBuffer().AppendBits(this._obj.GetSecondaryLink());
        // Completion is signalled only after both links are in the buffer.
        this.GetContext().CompleteObject();
    }

    public override void CollectReferences(ItemCollection12 collection)
    {
    }

    protected System.Collections.Generic.List<HandleEntry> GetHandleList()
    {
        return this._vloHandles;
    }

    protected void SetHandleList(System.Collections.Generic.List<HandleEntry> value)
    {
        this._vloHandles = value;
    }

    protected override void OnInitialize()
    {
        // Handles are written in list order.
        foreach (HandleEntry rml in this.GetHandleList())
        {
            this.WriteHandle(rml);
        }
    }

}
