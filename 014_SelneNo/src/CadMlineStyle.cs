/*
 * Models an MLINESTYLE object. The constructor sets the entity type, builds seven attribute
 * entries through CadAttributeFactory.aseg, each with its own CadEntityAttribute code and this
 * entity as owner, and starts an empty entity list. Paired getters and setters expose each entry
 * and the list, and AcceptPrimary routes visitors to VisitEntity103.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using System.Collections.Generic;

[Label]
internal sealed partial class CadMlineStyle
    : CadEntity8
{
    /// <summary>
    /// Starts empty in the constructor; SetEntities stores the caller's list reference, so both
    /// sides then share one list.
    /// </summary>
    private List<CadAttributeSet> entities;

    public CadMlineStyle()
    {
        this.SetObjectType(CadObjectTypeName.MLINESTYLE);
        // Each result is cast to the entry type its field expects, so a factory result of another
        // type throws InvalidCastException during construction.
        this.nameField = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, StringTable.GetString(1522672655));
        this.flagsField = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522672655));
        this.descriptionField = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, StringTable.GetString(1522672655));
        this.colorField = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad062, this, StringTable.GetString(1522672655));
        // The two coordinate entries hold doubles, unlike the short-valued flag, color and count
        // entries.
        this.xField = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad051, this, StringTable.GetString(1522672655));
        this.yField = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad052, this, StringTable.GetString(1522672655));
        this.countField = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, this, StringTable.GetString(1522672655));
        this.entities = new List<CadAttributeSet>();
    }

    public CadStringEntry GetNameField() => this.nameField;

    public void SetNameField(CadStringEntry value) => this.nameField = value;

    public CadShortEntry GetFlagsField() => this.flagsField;

    public void SetFlagsField(CadShortEntry value) => this.flagsField = value;

    public CadStringEntry GetDescriptionField() => this.descriptionField;

    public void SetDescriptionField(CadStringEntry value) => this.descriptionField = value;

    public CadShortEntry GetColorField() => this.colorField;

    public void SetColorField(CadShortEntry value) => this.colorField = value;

    public CadDoubleProperty GetXField() => this.xField;

    public void SetXField(CadDoubleProperty value) => this.xField = value;

    public CadDoubleProperty GetYField() => this.yField;

    public void SetYField(CadDoubleProperty value) => this.yField = value;

    public CadShortEntry GetCountField() => this.countField;

    public void SetCountField(CadShortEntry value) => this.countField = value;

    public List<CadAttributeSet> GetEntities() => this.entities;

    public void SetEntities(List<CadAttributeSet> value) => this.entities = value;

    /// <summary>
    /// Double dispatch: the visitor's VisitEntity103 overload receives this instance.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor) => visitor.VisitEntity103(this);
}
