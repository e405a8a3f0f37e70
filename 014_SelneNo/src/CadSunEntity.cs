/*
 * Models a SUN entity as eleven attribute objects created through CadAttributeFactory, one per
 * group code. The constructor builds them, registers each with AddEntity under one shared string
 * key and then sets the entity type. Each getter reads its attribute with GetValue52, and each
 * setter writes it with SetValue. WriteEntityData serializes the entity in this order: the common
 * entity part, a header, each attribute's current value in a fixed code order, and finally the
 * extended data.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Sun class
/// </summary>
[Label]
internal sealed partial class CadSunEntity : CadEntity5
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CadSunEntity" /> class.
    /// </summary>
    public CadSunEntity()
    {
        // Creation follows the same code order that WriteEntityData uses: 090, 290, 063, 040, 291,
        // 091, 092, 292, 070, 071, 280.
        this.handleValue = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad090);
        this.isLockedValue = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad290);
        this.colorIndexValue = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad063);
        this.altitudeValue = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad040);
        this.isHiddenValue = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad291);
        this.intensityValue = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad091);
        this.countValue = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad092);
        this.isVisibleValue = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad292);
        this.layerValue = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070);
        this.shadowLevelValue = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071);
        this.shadowTypeValue = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad280);

        // Registration uses a different order from creation and writing. WriteEntityData names
        // every attribute explicitly and does not follow this sequence.
        this.AddEntity(StringTable.GetString(1522673012), this.colorIndexValue);
        this.AddEntity(StringTable.GetString(1522673012), this.isVisibleValue);
        this.AddEntity(StringTable.GetString(1522673012), this.altitudeValue);
        this.AddEntity(StringTable.GetString(1522673012), this.intensityValue);
        this.AddEntity(StringTable.GetString(1522673012), this.shadowLevelValue);
        this.AddEntity(StringTable.GetString(1522673012), this.shadowTypeValue);
        this.AddEntity(StringTable.GetString(1522673012), this.layerValue);
        this.AddEntity(StringTable.GetString(1522673012), this.isHiddenValue);
        this.AddEntity(StringTable.GetString(1522673012), this.isLockedValue);
        this.AddEntity(StringTable.GetString(1522673012), this.countValue);
        this.AddEntity(StringTable.GetString(1522673012), this.handleValue);
        // The entity type is set only after all eleven attributes are registered.
        this.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.SUN);
    }
    #endregion

    #region Properties

    /// <summary>
    /// None of the getters and setters below validate anything; they pass values straight to or
    /// from the attribute objects created in the constructor.
    /// </summary>
    public short ColorIndex()
    {
        return this.colorIndexValue.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        this.colorIndexValue.SetValue(value);
    }

    public bool IsVisible()
    {
        return this.isVisibleValue.GetValue52();
    }

    public void SetIsVisible(bool value)
    {
        this.isVisibleValue.SetValue(value);
    }

    public double Altitude()
    {
        return (double)this.altitudeValue.GetValue52();
    }

    public void SetAltitude(double value)
    {
        this.altitudeValue.SetValue(value);
    }

    public int Intensity()
    {
        return this.intensityValue.GetValue52();
    }

    public void SetIntensity(int value)
    {
        this.intensityValue.SetValue(value);
    }

    public short ShadowLevel()
    {
        return this.shadowLevelValue.GetValue52();
    }

    public void SetShadowLevel(short value)
    {
        this.shadowLevelValue.SetValue(value);
    }

    public short ShadowType()
    {
        return this.shadowTypeValue.GetValue52();
    }

    public void SetShadowType(short value)
    {
        this.shadowTypeValue.SetValue(value);
    }

    public short Layer()
    {
        return this.layerValue.GetValue52();
    }

    public void SetLayer(short value)
    {
        this.layerValue.SetValue(value);
    }

    public bool IsHidden()
    {
        return this.isHiddenValue.GetValue52();
    }

    public void SetIsHidden(bool value)
    {
        this.isHiddenValue.SetValue(value);
    }

    public bool IsLocked()
    {
        return this.isLockedValue.GetValue52();
    }

    public void SetIsLocked(bool value)
    {
        this.isLockedValue.SetValue(value);
    }

    public int Count()
    {
        return this.countValue.GetValue52();
    }

    /// <summary>
    /// Pairs with Count(); both go through the Cad092 attribute.
    /// </summary>
    public void SetCount3(int value)
    {
        this.countValue.SetValue(value);
    }

    public int Handle()
    {
        return this.handleValue.GetValue52();
    }

    public void SetHandle(int value)
    {
        this.handleValue.SetValue(value);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Writes the entity data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="stream">Stream object.</param>
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        // The shared entity data goes out first, with an empty string and false as arguments, so
        // the SUN-specific header and attributes follow it in the stream.
        this.WriteEntity(writer, stream, string.Empty, false);

        // The header call carries CadAcadVersion.NONE and the fixed arguments 3 and 1 before any
        // attribute is written.
        writer.WriteEntityHeader(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673012), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);

        // Each attribute is written from its getter at the time of the call, so values set after
        // construction are what reach the stream. The code passed with each value matches the
        // attribute created for that code in the constructor.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad090, this.Handle(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad290, this.IsLocked(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad063, this.ColorIndex(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad040, this.Altitude(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad291, this.IsHidden(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad091, this.Intensity(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad092, this.Count(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad292, this.IsVisible(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad070, this.Layer(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad071, this.ShadowLevel(), StringTable.GetString(1522673012));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad280, this.ShadowType(), StringTable.GetString(1522673012));
        // Extended data, taken from GetHeader, closes the entity after the last attribute
        // (Cad280).
        writer.WriteExtendedData(stream, this.GetHeader());
    }
    #endregion
}
