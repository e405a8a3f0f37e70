/*
 * Represents a CAD object of type BREAKDATA that holds a list of groups, where each group is a
 * list of CAD objects. The constructor sets the type, registers three attributes under the class
 * name and starts with an empty outer list. Visitors reach the object through VisitEntity80.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class CadBreakData : CadEntity8
{
    #region Fields

    private List<List<CadObjectBase>> sourceBreakData;

    #endregion Fields

    #region Ctors

    public CadBreakData()
    {
        SetObjectType(CadObjectTypeName.BREAKDATA);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, "CAD_CLASS_BREAKDATA");
        CadAttributeFactory.aseg(CadEntityAttribute.Cad330, this, "CAD_CLASS_BREAKDATA");
        CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, "CAD_CLASS_BREAKDATA");
        this.sourceBreakData = new List<List<CadObjectBase>>();
    }

    #endregion Ctors

    #region Methods

    public List<List<CadObjectBase>> Groups()
    {
        return this.sourceBreakData;
    }

    public void SetGroups(List<List<CadObjectBase>> value)
    {
        // Replaces the list reference itself, so the caller's list is shared rather than copied. A
        // null value makes Groups return null.
        this.sourceBreakData = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity80(this);
    }

    #endregion Methods
}
