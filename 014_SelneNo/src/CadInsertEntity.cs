/*
 * Builds an entity whose object type is set to the BLOCKROTATIONPARAMETER constant. It holds a
 * list of CadObjectBase items and two string attributes that CadAttributeFactory creates for codes
 * Cad305 and Cad306. The accessors read and replace these references directly, and AcceptPrimary
 * hands the instance to the visitor's VisitEntity86.
 */
using System.Collections.Generic;

using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents cad Block Rotation Parameter Class.
/// </summary>
[Label]
internal sealed partial class CadInsertEntity : CadEntityBase2
{
    private List<CadObjectBase> items;

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CadInsertEntity" /> class.
    /// </summary>
    public CadInsertEntity()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKROTATIONPARAMETER);
        items = new List<CadObjectBase>();
        // Both attributes start from the same string-table entry. The cast throws
        // InvalidCastException if the factory returns another attribute type.
        handle1 = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad305, this, StringTable.GetString(1522675919));
        handle2 = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad306, this, StringTable.GetString(1522675919));
    }
    #endregion

    #region Propeties

    public List<CadObjectBase> Items()
    {
        return items;
    }

    /// <summary>
    /// Stores the given list reference as it is; a null is accepted, and Items then returns null.
    /// </summary>
    public void SetItems(List<CadObjectBase> value)
    {
        items = value;
    }

    public CadStringEntry Handle1()
    {
        return handle1;
    }

    public void SetHandle1(CadStringEntry value)
    {
        handle1 = value;
    }

    public CadStringEntry Handle2()
    {
        return handle2;
    }

    public void SetHandle2(CadStringEntry value)
    {
        handle2 = value;
    }

    #endregion

    #region Public methods

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity86(this);
    }
    #endregion
}
