/*
 * Collects the attribute entries of one CAD entity, each bound to a CadEntityAttribute code, along
 * with a list of child entities, a name-keyed dictionary of attribute definitions and an extension
 * table. The constructor creates every entry up front. Most accessors hand out or swap whole entry
 * objects. The handle, owner handle, name, layer name, flags, visibility and frozen accessors
 * instead read or write the value inside the existing entry. A CadEntityVisitor reads the object
 * through Accept.
 */
using System.Collections.Generic;
using System.Linq;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadEntityProperties
{
    private CadPoint position;
    /// <summary>
    /// This field is internal and mutable. SetEntities swaps in a new OgList, so a reference held
    /// to the old list stops tracking this object's children.
    /// </summary>
    internal OgList Entities = new OgList();
    /// <summary>
    /// No comparer is passed, so keys use Dictionary's default ordinal, case-sensitive string
    /// comparison.
    /// </summary>
    private Dictionary<string, AttributeDefinitionEntity> blocks = new Dictionary<string, AttributeDefinitionEntity>();
    private CadEntityTable extensionData;
    public CadEntityProperties()
    {
        this.handle = new CadStringEntry(CadEntityAttribute.Cad005);
        this.ownerHandle = new CadStringEntry(CadEntityAttribute.Cad005);
        // isFrozen and isVisible share code Cad067, as do later pairs under Cad008, Cad006,
        // Cad062, Cad048, Cad370 and Cad420. Each pair is still two separate entry objects, so
        // writing one leaves the other unchanged.
        this.isFrozen = new CadBoolEntry(CadEntityAttribute.Cad067);
        this.isVisible = new CadBoolEntry(CadEntityAttribute.Cad067);
        // Entries made by the factory are cast to the concrete type; if CreateEntry returns a
        // different type for the code, the constructor throws InvalidCastException.
        this.name = (CadStringEntry)CadAttributeFactory.CreateEntry(CadEntityAttribute.Cad002);
        this.flags = (CadShortEntry)CadAttributeFactory.CreateEntry(CadEntityAttribute.Cad070);
        this.thickness = (CadShortEntry)CadAttributeFactory.CreateEntry(CadEntityAttribute.Cad071);
        this.position = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        // owner is the only entry created with AttributeDataKind.Handle; handle and ownerHandle
        // use the plain Cad005 form.
        this.owner = new CadStringEntry(CadEntityAttribute.Cad330, AttributeDataKind.Handle);
        this.layerName = new CadStringEntry(CadEntityAttribute.Cad008);
        this.layer = new CadStringEntry(CadEntityAttribute.Cad008);
        this.linetype = new CadStringEntry(CadEntityAttribute.Cad006);
        this.linetypeHandle = new CadStringEntry(CadEntityAttribute.Cad006);
        this.colorIndex = new CadShortEntry(CadEntityAttribute.Cad062);
        this.secondaryColorIndex = new CadShortEntry(CadEntityAttribute.Cad062);
        this.linetypeScale = new CadDoubleProperty(CadEntityAttribute.Cad048);
        this.secondaryScale = new CadDoubleProperty(CadEntityAttribute.Cad048);
        this.lineWeightDefault = new CadShortEntry(CadEntityAttribute.Cad370);
        this.lineWeight = new CadShortEntry(CadEntityAttribute.Cad370);
        this.trueColor = new CadInt32EntityProperty(CadEntityAttribute.Cad420);
        this.secondaryTrueColor = new CadInt32EntityProperty(CadEntityAttribute.Cad420);
        this.extensionData = new CadEntityTable();
        this.primaryText = (CadStringEntry)CadAttributeFactory.CreateEntry(CadEntityAttribute.Cad001);
        this.description = (CadStringEntry)CadAttributeFactory.CreateEntry(CadEntityAttribute.Cad004);
    }
    /// <summary>
    /// This is an entry-level accessor: it returns the stored entry itself. Setters of this kind
    /// assign whatever they are given, with no check.
    /// </summary>
    public CadInt32EntityProperty GetTrueColor()
    {
        return this.trueColor;
    }

    public void SetTrueColor(CadInt32EntityProperty A_0)
    {
        this.trueColor = A_0;
    }

    public CadInt32EntityProperty GetSecondaryTrueColor()
    {
        return this.secondaryTrueColor;
    }

    public void SetSecondaryTrueColor(CadInt32EntityProperty A_0)
    {
        this.secondaryTrueColor = A_0;
    }

    public CadShortEntry GetLineWeight()
    {
        return this.lineWeight;
    }

    public void SetLineWeight(CadShortEntry A_0)
    {
        this.lineWeight = A_0;
    }

    public CadShortEntry GetLineWeightDefault()
    {
        return this.lineWeightDefault;
    }

    public void SetLineWeightDefault(CadShortEntry A_0)
    {
        this.lineWeightDefault = A_0;
    }

    public CadStringEntry GetDescription()
    {
        return this.description;
    }

    public void SetDescription(CadStringEntry A_0)
    {
        this.description = A_0;
    }

    public CadDoubleProperty GetLinetypeScale()
    {
        return this.linetypeScale;
    }

    public void SetLinetypeScale(CadDoubleProperty A_0)
    {
        this.linetypeScale = A_0;
    }

    public CadDoubleProperty GetSecondaryScale()
    {
        return this.secondaryScale;
    }

    public void SetSecondaryScale(CadDoubleProperty A_0)
    {
        this.secondaryScale = A_0;
    }

    public CadShortEntry GetColorIndex()
    {
        return this.colorIndex;
    }

    public void SetColorIndex(CadShortEntry A_0)
    {
        this.colorIndex = A_0;
    }

    public CadShortEntry GetSecondaryColorIndex()
    {
        return this.secondaryColorIndex;
    }

    public void SetSecondaryColorIndex(CadShortEntry A_0)
    {
        this.secondaryColorIndex = A_0;
    }

    public CadPoint GetPosition()
    {
        return this.position;
    }

    public void SetPosition(CadPoint A_0)
    {
        this.position = A_0;
    }

    /// <summary>
    /// Returns the result of Entities.ToArray rather than the list itself. Children change through
    /// AddEntity, RemoveEntity or SetEntities.
    /// </summary>
    public INodeBase[] GetEntities()
    {
        return this.Entities.ToArray();
    }

    public void SetEntities(INodeBase[] A_0)
    {
        // A fresh list is made before AddRange, so this replaces the current children instead of
        // appending to them.
        this.Entities = new OgList();
        this.Entities.AddRange(A_0);
    }

    public short GetFlags()
    {
        // This is a value-level accessor: it reads through the existing flags entry, and SetFlags
        // writes into that same entry rather than replacing it.
        return this.flags.GetValue52();
    }

    public void SetFlags(short A_0)
    {
        this.flags.SetValue(A_0);
    }

    public CadShortEntry GetThickness()
    {
        return this.thickness;
    }

    public void SetThickness(CadShortEntry A_0)
    {
        this.thickness = A_0;
    }

    /// <summary>
    /// Handle, visibility, frozen, owner handle, name and layer name follow the same value-level
    /// pattern as flags.
    /// </summary>
    public string GetHandle()
    {
        return this.handle.GetValue52();
    }

    public void SetHandle(string A_0)
    {
        this.handle.SetValue(A_0);
    }

    public bool GetIsVisible()
    {
        return this.isVisible.GetValue52();
    }

    public void SetIsVisible(bool A_0)
    {
        this.isVisible.SetValue(A_0);
    }

    public bool GetIsFrozen()
    {
        return this.isFrozen.GetValue52();
    }

    public void SetIsFrozen(bool A_0)
    {
        this.isFrozen.SetValue(A_0);
    }

    public string GetOwnerHandle()
    {
        return this.ownerHandle.GetValue52();
    }

    public void SetOwnerHandle(string A_0)
    {
        this.ownerHandle.SetValue(A_0);
    }

    public string GetName()
    {
        return this.name.GetValue52();
    }

    public void SetName(string A_0)
    {
        this.name.SetValue(A_0);
    }

    public CadStringEntry GetPrimaryText()
    {
        return this.primaryText;
    }

    public void SetPrimaryText(CadStringEntry A_0)
    {
        this.primaryText = A_0;
    }

    public CadStringEntry GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(CadStringEntry A_0)
    {
        this.owner = A_0;
    }

    /// <summary>
    /// Reads the layerName entry, which is a different object from the layer entry returned by
    /// GetLayer even though both use Cad008.
    /// </summary>
    public string GetLayerName()
    {
        return this.layerName.GetValue52();
    }

    public void SetLayerName(string A_0)
    {
        this.layerName.SetValue(A_0);
    }

    public CadStringEntry GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(CadStringEntry A_0)
    {
        this.layer = A_0;
    }

    public CadStringEntry GetLinetype()
    {
        return this.linetype;
    }

    public void SetLinetype(CadStringEntry A_0)
    {
        this.linetype = A_0;
    }

    public CadStringEntry GetLinetypeHandle()
    {
        return this.linetypeHandle;
    }

    public void SetLinetypeHandle(CadStringEntry A_0)
    {
        this.linetypeHandle = A_0;
    }

    public CadEntityTable GetExtensionDataValue()
    {
        return this.extensionData;
    }

    public void SetExtensionDataValue(CadEntityTable A_0)
    {
        this.extensionData = A_0;
    }

    /// <summary>
    /// Returns the dictionary held by this object, so callers add or remove definitions on it
    /// directly.
    /// </summary>
    public Dictionary<string, AttributeDefinitionEntity> GetBlocks()
    {
        return this.blocks;
    }

    /// <summary>
    /// AddEntity and RemoveEntity go straight to OgList, with no null or duplicate check of their
    /// own.
    /// </summary>
    public void AddEntity(INodeBase A_0)
    {
        this.Entities.Add(A_0);
    }

    /// <summary>
    /// The visitor's ReadEntities receives this object and gets A_1 unchanged.
    /// </summary>
    internal void Accept(CadEntityVisitor A_0, bool A_1)
    {
        A_0.ReadEntities(this, A_1);
    }

    internal void RemoveEntity(INodeBase A_0)
    {
        this.Entities.Remove(A_0);
    }
}
