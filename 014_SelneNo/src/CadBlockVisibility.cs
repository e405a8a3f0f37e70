/*
 * Holds a list of CAD objects for an object typed as BLOCKVISIBILITYPARAMETER and sends visitors
 * to VisitEntity83; the list starts empty, and SetParameters stores the caller's list itself
 * rather than a copy.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Block visibility parameter object.
/// </summary>
internal sealed class CadBlockVisibility : DualListBase
{
    private List<CadObjectBase> m_entries;

    public CadBlockVisibility()
    {
        SetObjectType(CadObjectTypeName.BLOCKVISIBILITYPARAMETER);
        m_entries = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetParameters()
    {
        return m_entries;
    }

    public void SetParameters(List<CadObjectBase> value)
    {
        m_entries = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity83(this);
    }
}
