/*
 * Holds a list of CAD objects as the rotate actions of a block-rotate-action entity. The type name
 * is set at construction, and visits are dispatched to the visitor's VisitEntity25.
 */
using System.Collections.Generic;

[Label]
internal sealed class BlockRotateActionObject : CadEntityReferences
{
    private System.Collections.Generic.List<CadObjectBase> m_actions;

    public BlockRotateActionObject()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKROTATEACTION);

        m_actions = new List<CadObjectBase>();
    }

    public System.Collections.Generic.List<CadObjectBase> GetRotateActions()
    {
        return m_actions;
    }

    /// <summary>
    /// Stores the caller's list itself, so later edits made through either reference are seen here;
    /// a null argument is stored as is.
    /// </summary>
    public void SetRotateActions(System.Collections.Generic.List<CadObjectBase> actions)
    {
        this.m_actions = actions;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity25(this);
    }
}
