/*
 * A sun object built from twelve typed attribute entries, each made by CadAttributeFactory.aseg
 * from an attribute code. The constructor registers eleven of them with AddEntity under one shared
 * key and marks the object type as SUN. The getters and setters expose each entry by a name that
 * does not follow its code. For example, GetColor returns the code 63 short entry and GetOwner
 * returns the code 90 int entry.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
[Label]
internal sealed class CadSunObject : CadEntity8
{
    public CadSunObject()
    {
        // Each cast must match what aseg returns for that code, so changing a code here also means
        // changing the field's type.
        btel = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090);
        btej = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290);
        bteb = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad063);
        bted = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040);
        btei = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad291);
        btee = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091);
        btek = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092);
        btec = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad292);
        bteh = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070);
        btef = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071);
        bteg = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280);
        // The code 421 entry is built with this object and the key but is not passed to AddEntity
        // like the other eleven.
        btem = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad421, this, StringTable.GetString(1522673012));
        // All eleven registrations use the same key, in order 63, 292, 40, 91, 71, 280, 70, 291,
        // 290, 92, 90.
        AddEntity(StringTable.GetString(1522673012), bteb);
        AddEntity(StringTable.GetString(1522673012), btec);
        AddEntity(StringTable.GetString(1522673012), bted);
        AddEntity(StringTable.GetString(1522673012), btee);
        AddEntity(StringTable.GetString(1522673012), btef);
        AddEntity(StringTable.GetString(1522673012), bteg);
        AddEntity(StringTable.GetString(1522673012), bteh);
        AddEntity(StringTable.GetString(1522673012), btei);
        AddEntity(StringTable.GetString(1522673012), btej);
        AddEntity(StringTable.GetString(1522673012), btek);
        AddEntity(StringTable.GetString(1522673012), btel);
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.SUN);
    }

    public CadInt32EntityProperty GetMaterial()
    {
        return btem;
    }

    /// <summary>
    /// Like every setter here, this only reassigns the field; AddEntity is not called again, so
    /// what the constructor registered is left as it was.
    /// </summary>
    public void SetMaterial(CadInt32EntityProperty value)
    {
        btem = value;
    }

    public CadShortEntry GetColor()
    {
        return bteb;
    }

    public void SetColor(CadShortEntry value)
    {
        bteb = value;
    }

    public CadBoolEntry GetOrigin()
    {
        return btec;
    }

    public void SetOrigin(CadBoolEntry value)
    {
        btec = value;
    }

    /// <summary>
    /// Despite the name, this returns the double entry made for code 40.
    /// </summary>
    public CadDoubleProperty GetLinetype()
    {
        return bted;
    }

    public void SetLinetype(CadDoubleProperty value)
    {
        bted = value;
    }

    public CadInt32EntityProperty GetElevation()
    {
        return btee;
    }

    public void SetElevation(CadInt32EntityProperty value)
    {
        btee = value;
    }

    public CadShortEntry GetRotation()
    {
        return btef;
    }

    public void SetRotation(CadShortEntry value)
    {
        btef = value;
    }

    /// <summary>
    /// Returns the short entry made for code 280.
    /// </summary>
    public CadShortEntry GetThickness()
    {
        return bteg;
    }

    public void SetThickness(CadShortEntry value)
    {
        bteg = value;
    }

    public CadShortEntry GetHeight()
    {
        return bteh;
    }

    public void SetHeight(CadShortEntry value)
    {
        bteh = value;
    }

    /// <summary>
    /// Returns the bool entry made for code 291.
    /// </summary>
    public CadBoolEntry GetWeight()
    {
        return btei;
    }

    public void SetWeight(CadBoolEntry value)
    {
        btei = value;
    }

    public CadBoolEntry GetScale()
    {
        return btej;
    }

    public void SetScale(CadBoolEntry value)
    {
        btej = value;
    }

    /// <summary>
    /// Returns the int entry made for code 92.
    /// </summary>
    public CadInt32EntityProperty GetNormal()
    {
        return btek;
    }

    public void SetNormal(CadInt32EntityProperty value)
    {
        btek = value;
    }

    public CadInt32EntityProperty GetOwner()
    {
        return btel;
    }

    public void SetOwner(CadInt32EntityProperty value)
    {
        btel = value;
    }
}
