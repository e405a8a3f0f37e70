/*
 * Abstract base for CAD property entries. It keeps the entry's attribute code and an optional
 * name, and leaves value storage, flags and assignment to derived types. The two-argument Assign
 * overloads retarget the attribute first and then delegate to the abstract single-argument Assign.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal abstract class CadObjectBase
{
    internal CadEntityAttribute attribute;
    private string name;

    public abstract AttributeDataKind GetValue();
    public abstract void SetValue(AttributeDataKind kind);
    public abstract bool IsFrozen();
    public abstract bool IsHidden();
    public abstract bool IsLocked();
    public abstract void SetLocked(bool locked);
    public abstract void Assign(CadEntityValue value);
    public abstract void Assign(object value);
    internal abstract object GetPayload();

    public CadObjectBase(CadEntityAttribute attr)
    {
        this.attribute = attr;
        // SetValue is abstract, so this call runs the derived override before the derived
        // constructor body has executed; an override must not depend on fields that body sets.
        this.SetValue(AttributeDataKind.ByLayer);
    }
    public CadObjectBase(CadEntityAttribute attr, AttributeDataKind kind)
    {
        this.attribute = attr;
        this.SetValue(kind);
    }
    /// <summary>
    /// Unlike the other constructors, this one does not call SetValue.
    /// </summary>
    public CadObjectBase(CadEntityAttribute attr, object value)
    {
        this.attribute = attr;
    }
    public CadObjectBase()
    {
        this.SetValue(AttributeDataKind.ByLayer);
    }
    public string GetName() { return this.name; }
    public void SetName(string value) { this.name = value; }
    public CadEntityAttribute GetAttribute() { return this.attribute; }
    public void Assign(CadEntityAttribute attr, CadEntityValue value)
    {
        this.attribute = attr;
        this.Assign(value);
    }
    public void Assign(CadEntityAttribute attr, object value)
    {
        this.attribute = attr;
        this.Assign(value);
    }
    public void SetAttribute(CadEntityAttribute attr)
    {
        this.attribute = attr;
    }
}
