/*
 * Models a SECTIONMANAGER object. The constructor sets its type, creates a short flags entry and
 * an Int32 pointer entry through CadAttributeFactory.aseg, each owned by this entity, and starts
 * an empty section list. Accessors expose all three, and AcceptPrimary sends visitors to
 * VisitEntity18.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using System.Collections.Generic;

[Label]
internal sealed partial class CadSectionManager
    : CadEntity8
{
    public CadSectionManager()
    {
        this.SetObjectType(CadObjectTypeName.SECTIONMANAGER);
        this.flagsField = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522673454));
        this.pointerField = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522673454));
        this.sectionList = new List<CadStringEntry>();
    }

    public List<CadStringEntry> GetSectionList() => this.sectionList;

    /// <summary>
    /// Stores the caller's list by reference, replacing the empty one the constructor made.
    /// </summary>
    public void SetSectionList(List<CadStringEntry> value) => this.sectionList = value;

    public CadInt32EntityProperty GetPointerField() => this.pointerField;

    public void SetPointerField(CadInt32EntityProperty value) => this.pointerField = value;

    public CadShortEntry GetFlagsField() => this.flagsField;

    public void SetFlagsField(CadShortEntry value) => this.flagsField = value;

    internal override void AcceptPrimary(CadEntityVisitor visitor) => visitor.VisitEntity18(this);
}
