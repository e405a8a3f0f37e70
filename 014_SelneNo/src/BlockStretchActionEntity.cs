/*
 * Describes a block stretch action as a CAD item container. The constructor tags the object with
 * the BLOCKSTRETCHACTION type name, starts an empty item list and builds each typed attribute
 * through CadAttributeFactory.aseg, keyed by its own CadEntityAttribute code. The get/set pairs
 * then read or replace those objects. AcceptPrimary routes the entity to the visitor's
 * VisitEntity21, so code that walks entities reaches this type through the visitor.
 */
using System.Collections.Generic;

using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
///  Contains the properties of a block stretch action.
/// </summary>
[Label]
internal sealed partial class BlockStretchActionEntity : ItemContainerBase
{
    /// <summary>
    /// Starts empty from the constructor and is replaced, not merged, by SetItems3.
    /// </summary>
    private List<EntityChainReader> items;

    /// <summary>
    /// Initializes a new instance of the <see cref="BlockStretchActionEntity"/> class.
    /// </summary>
    public BlockStretchActionEntity()
    {
        SetObjectType(CadConsts.CadObjectTypeName.BLOCKSTRETCHACTION);

        items = new List<EntityChainReader>();
        
        // Every attribute gets this entity as owner and the same StringTable entry, and differs
        // only in its attribute code. The cast throws InvalidCastException if the factory yields
        // another type for that code.
        firstPoint = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092, this, StringTable.GetString(1522675886));
        firstScale = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad301, this, StringTable.GetString(1522675886));
        secondPoint = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, StringTable.GetString(1522675886));
        secondScale = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad302, this, StringTable.GetString(1522675886));
        firstDistance = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad072, this, StringTable.GetString(1522675886));
        secondDistance = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad073, this, StringTable.GetString(1522675886));
        firstAngle = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad141, this, StringTable.GetString(1522675886));
        secondAngle = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad140, this, StringTable.GetString(1522675886));
        thirdDistance = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, StringTable.GetString(1522675886));
    }

    /// <summary>
    /// Returns the stored list itself, so items the caller adds or removes change this entity.
    /// </summary>
    public List<EntityChainReader> GetItems3()
    {
        return items;
    }

    /// <summary>
    /// Stores the reference unchecked, so a null here makes GetItems3 return null.
    /// </summary>
    public void SetItems3(List<EntityChainReader> value)
    {
        items = value;
    }

    public CadInt32EntityProperty GetFirstPoint()
    {
        return firstPoint;
    }

    /// <summary>
    /// This and the other setters swap in the given attribute object for the one the constructor
    /// built, with no check of its code or owner.
    /// </summary>
    public void SetFirstPoint(CadInt32EntityProperty value)
    {
        firstPoint = value;
    }

    public CadStringEntry GetFirstScale()
    {
        return firstScale;
    }

    public void SetFirstScale(CadStringEntry value)
    {
        firstScale = value;
    }

    public CadInt32EntityProperty GetSecondPoint()
    {
        return secondPoint;
    }

    public void SetSecondPoint(CadInt32EntityProperty value)
    {
        secondPoint = value;
    }

    public CadStringEntry GetSecondScale()
    {
        return secondScale;
    }

    public void SetSecondScale(CadStringEntry value)
    {
        secondScale = value;
    }

    public CadShortEntry GetFirstDistance()
    {
        return firstDistance;
    }

    public void SetFirstDistance(CadShortEntry value)
    {
        firstDistance = value;
    }

    public CadShortEntry GetSecondDistance()
    {
        return secondDistance;
    }

    public void SetSecondDistance(CadShortEntry value)
    {
        secondDistance = value;
    }

    public CadDoubleProperty GetFirstAngle()
    {
        return firstAngle;
    }

    public void SetFirstAngle(CadDoubleProperty value)
    {
        firstAngle = value;
    }

    public CadDoubleProperty GetSecondAngle()
    {
        return secondAngle;
    }

    public void SetSecondAngle(CadDoubleProperty value)
    {
        secondAngle = value;
    }

    public CadShortEntry GetThirdDistance()
    {
        return thirdDistance;
    }

    public void SetThirdDistance(CadShortEntry value)
    {
        thirdDistance = value;
    }

    /// <summary>
    /// Double dispatch: the visitor learns the concrete type from which of its methods is called,
    /// not from a type test.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity21(this);
    }
}
