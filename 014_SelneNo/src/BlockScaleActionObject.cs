/*
 * An entity-reference object tagged with the BLOCKSCALEACTION object type that carries a list of
 * CadObjectBase items and hands itself to visitors through VisitEntity22.
 */
using System.Collections.Generic;

using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Class BlockScaleActionObject
/// </summary>
internal sealed class BlockScaleActionObject : CadEntityReferences
{
    private List<CadObjectBase> scaleActions;

    /// <summary>
    /// Initializes a new instance of the <see cref="BlockScaleActionObject"/> class.
    /// </summary>
    public BlockScaleActionObject()
    {
        SetObjectType(CadConsts.CadObjectTypeName.BLOCKSCALEACTION);
        this.scaleActions = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetScaleActions()
    {
        return this.scaleActions;
    }

    /// <summary>
    /// Stores the caller's list by reference without copying it, and null is accepted as is, so
    /// GetScaleActions then returns null.
    /// </summary>
    public void SetScaleActions(List<CadObjectBase> value)
    {
        this.scaleActions = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity22(this);
    }
}
