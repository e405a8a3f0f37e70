/*
 * Common base for drawing entities. The constructor builds one attribute entry per group code,
 * gives several of them defaults, and registers every entry except the code 310 binary one with
 * AddEntity under one shared key. Typed getters and setters read and write those entries, and some
 * return an entry's fallback value while it is not locked. WriteEntity writes the shared fields
 * through CadDxfWriter in a fixed order, skipping unset or default values and, for blocks, codes
 * 92 and 310. WriteToStream writes the subclass data through WriteEntityData and then each child
 * in list order.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Base class of open elements (entities)
/// <para>All elements which can be placed on drawing (entities), must inherits this base class.</para>
/// </summary>
internal abstract partial class CadEntity5 : CadEntityWithHandles, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    /// <summary>
    /// Extra linked entities
    /// </summary>
    private List<INodeBase> children;

    /// <summary>
    /// Type of the entity
    /// </summary>
    private CadEntityTypeName entityType;

    /// <summary>
    /// Stored apart from the attribute entries: WriteEntity does not write it and CopyFrom does not
    /// assign it.
    /// </summary>
    private byte byteValue;

    /// <summary>
    /// Plain int with its own Get/Set pair; like the byte field, it is not among the values
    /// WriteEntity writes.
    /// </summary>
    private int intValue;

    /// <summary>
    /// The four flags are independent booleans, each with its own Get/Set pair, and neither
    /// WriteEntity nor CopyFrom reads or assigns any of them.
    /// </summary>
    private bool flagA;

    private bool flagB;

    private bool flagC;

    private bool flagD;

    /// <summary>
    /// Byte value kept beside the flags, with a Get/Set pair and no backing entry.
    /// </summary>
    private byte smallByte;

    /// <summary>
    /// Writes entity data to the stream
    /// </summary>
    internal abstract void WriteEntityData(CadDxfWriter writer, StreamContainer streamContainer);

    /// <summary>
    /// Default constructor
    /// </summary>
    public CadEntity5()
    {
        // Space starts at 0, the value SetMode writes for model space, so GetMode on a new entity
        // casts 0 to ObjectKind.
        space = new CadShortEntry(CadEntityAttribute.Cad067, AttributeDataKind.Optional, (short)0);          // code - 67
        // Name is the only entry here marked Required, yet GetName2 still returns the entry's
        // fallback while it is not locked.
        name = new CadStringEntry(CadEntityAttribute.Cad008, AttributeDataKind.Required, StringTable.GetString(1522932355));
        // Layer and line type names both start at StringDefaults.bvqa(); WriteEntity compares the
        // layer name with that same value to decide whether to write code 6.
        layerName = new CadStringEntry(CadEntityAttribute.Cad006, AttributeDataKind.Optional, StringDefaults.bvqa());   // code - 6
        lineTypeName = new CadStringEntry(CadEntityAttribute.Cad347, AttributeDataKind.Optional, StringDefaults.bvqa()); // code - 347
        // Color index starts at 256, but GetIndex returns the fallback until the entry is locked,
        // and in that case WriteEntity skips code 62.
        colorIndex = new CadShortEntry(CadEntityAttribute.Cad062, AttributeDataKind.Optional, (short)256);
        // Created with the code alone, unlike the other entries, which also pass a data kind.
        lineWeight = new CadShortEntry(CadEntityAttribute.Cad370);                                             // code - 370
        // Linetype scale defaults to 1.0; GetWeight reads it and WriteEntity writes it under code
        // 48.
        linetypeScale = new CadDoubleProperty(CadEntityAttribute.Cad048, AttributeDataKind.Optional, 1d);      // code - 48
        visibility = new CadShortEntry(CadEntityAttribute.Cad060, AttributeDataKind.Optional, (short)0);       // code - 60
        colorRgb = new CadInt32EntityProperty(CadEntityAttribute.Cad092, AttributeDataKind.Optional);
        extensionData = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Optional);
        // Starting with an empty array gives the GetBytes().Length check in WriteEntity an array
        // to test on a new entity, and an empty payload writes nothing under code 310.
        extensionData.SetBinaryValue(new byte[0]);

        layoutName = new CadStringEntry(CadEntityAttribute.Cad410, AttributeDataKind.Optional);               // code - 410
        trueColor = new CadInt32EntityProperty(CadEntityAttribute.Cad420, AttributeDataKind.Optional);
        plotStyleName = new CadStringEntry(CadEntityAttribute.Cad430, AttributeDataKind.Optional);            // code - 430
        transparency = new CadInt32EntityProperty(CadEntityAttribute.Cad440, AttributeDataKind.Optional);      // code - 440
        materialName = new CadStringEntry(CadEntityAttribute.Cad390, AttributeDataKind.Optional);             // code - 390
        shadowMode = new CadShortEntry(CadEntityAttribute.Cad284, AttributeDataKind.Optional);                // code - 284
        thickness = new CadInt32EntityProperty(CadEntityAttribute.Cad160, AttributeDataKind.Optional);

        visualStyle = new CadStringEntry(CadEntityAttribute.Cad348, AttributeDataKind.Optional);

        // Every registration uses the same key that WriteEntity later passes to WriteAttribute and
        // uses to index EntityTable; extensionData is not registered and is written separately in
        // chunks.
        AddEntity(StringTable.GetString(1522676461), visualStyle);
        AddEntity(StringTable.GetString(1522676461), thickness);

        AddEntity(StringTable.GetString(1522676461), space);
        AddEntity(StringTable.GetString(1522676461), name);
        AddEntity(StringTable.GetString(1522676461), layerName);
        AddEntity(StringTable.GetString(1522676461), lineTypeName);
        AddEntity(StringTable.GetString(1522676461), colorIndex);
        AddEntity(StringTable.GetString(1522676461), lineWeight);
        AddEntity(StringTable.GetString(1522676461), linetypeScale);
        AddEntity(StringTable.GetString(1522676461), visibility);
        AddEntity(StringTable.GetString(1522676461), colorRgb);

        AddEntity(StringTable.GetString(1522676461), layoutName);
        AddEntity(StringTable.GetString(1522676461), trueColor);
        AddEntity(StringTable.GetString(1522676461), plotStyleName);
        AddEntity(StringTable.GetString(1522676461), transparency);
        AddEntity(StringTable.GetString(1522676461), materialName);
        AddEntity(StringTable.GetString(1522676461), shadowMode);

        // A new entity starts with an empty child list, so the foreach in WriteToStream has a list
        // to walk.
        children = new List<INodeBase>(); // Default array
        // Going through SetEntityType instead of assigning the field also sets bcgb to the text of
        // NONE.
        SetEntityType(CadEntityTypeName.NONE);
    }

    /// <summary>
    /// Gets the visual style entry (code 348)
    /// </summary>
    public CadStringEntry GetVisualStyle()
    {
        return visualStyle;
    }

    /// <summary>
    /// Sets the visual style entry (code 348)
    /// </summary>
    public void SetVisualStyle(CadStringEntry value)
    {
        visualStyle = value;
    }


    /// <summary>
    /// Gets the entry with code 160
    /// </summary>
    public CadInt32EntityProperty GetThickness()
    {
        return thickness;
    }

    /// <summary>
    /// Sets the entry with code 160
    /// </summary>
    public void SetThickness(CadInt32EntityProperty value)
    {
        thickness = value;
    }

    /// <summary>
    /// Gets the type of the entity
    /// </summary>
    public CadEntityTypeName GetEntityType()
    {
        return entityType;
    }

    /// <summary>
    /// Sets the type of the entity
    /// </summary>
    internal void SetEntityType(CadEntityTypeName value)
    {
        // Keeps bcgb's text in step with the enum by storing the enum member's name.
        bcgb.SetValue(value.ToString());
        entityType = value;
    }

    /// <summary>
    /// Gets extra linked entities
    /// </summary>
    public List<INodeBase> GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Sets extra linked entities
    /// </summary>
    public void SetChildren(List<INodeBase> value)
    {
        children = value;
    }


    /// <summary>
    /// Gets color by code (code 62), or the default value when it is not set
    /// </summary>
    public int GetIndex()
    {
        // Lock state is the "is set" test for this entry: while unlocked, the entry's fallback is
        // returned instead of its stored value. HasColorIndex uses the same test.
        if (!colorIndex.IsLocked())
        {
            return colorIndex.GetFallbackValue();
        }

        return colorIndex.GetValue52();
    }

    /// <summary>
    /// Sets color by code (code 62)
    /// </summary>
    public void SetIndex(int value)
    {
        // Narrows the int to short before storing, because the entry holds a short.
        colorIndex.SetValue((short)value);
    }

    /// <summary>
    /// Gets whether the color code is set
    /// </summary>
    public bool HasColorIndex()
    {
        // WriteEntity writes code 62 only when this returns true.
        return colorIndex.IsLocked();
    }

    public string GetLayoutName()
    {
        return layoutName.GetValue52();
    }

    public void SetLayoutName(string value)
    {
        layoutName.SetValue(value);
    }

    public string GetPlotStyleName()
    {
        return plotStyleName.GetValue52();
    }

    public void SetPlotStyleName(string value)
    {
        plotStyleName.SetValue(value);
    }

    /// <summary>
    /// Gets the value with code 420, or null when it is not set
    /// </summary>
    public int? GetOptionalIndex()
    {
        // Null means unset; WriteEntity writes 0 in that case.
        return trueColor.IsLocked() ? trueColor.GetValue52() : (int?)null;
    }

    /// <summary>
    /// Sets the value with code 420
    /// </summary>
    public void SetOptionalIndex(int? value)
    {
        // Null is ignored rather than clearing the entry, so this method cannot return a set value
        // to the unset state.
        if (value.HasValue)
        {
            trueColor.SetValue(value.Value);
        }
    }

    public string GetName2()
    {
        // Same fallback rule as GetIndex: an unlocked name entry returns its fallback, and
        // WriteEntity writes this result under code 8.
        if (!name.IsLocked())
        {
            return name.GetFallbackValue();
        }

        return name.GetValue52();
    }

    public void SetName2(string value)
    {
        name.SetValue(value);
    }

    public double GetWeight()
    {
        return (double)linetypeScale.GetValue52();
    }

    public void SetWeight(double value)
    {
        linetypeScale.SetValue(value);
    }

    public string GetLabel()
    {
        return layerName.GetValue52();
    }

    public void SetLabel(string value)
    {
        layerName.SetValue(value);
    }

    public short GetShortCode()
    {
        return lineWeight.GetValue52();
    }

    public void SetShortCode(short value)
    {
        lineWeight.SetValue(value);
    }

    public string GetLineTypeName()
    {
        return lineTypeName.GetValue52();
    }

    public void SetLineTypeName(string value)
    {
        lineTypeName.SetValue(value);
    }

    public string GetMaterialName()
    {
        return materialName.GetValue52();
    }

    public void SetMaterialName(string value)
    {
        materialName.SetValue(value);
    }

    public int GetCount()
    {
        return colorRgb.GetValue52();
    }

    public void SetCount(int value)
    {
        colorRgb.SetValue(value);
    }

    /// <summary>
    /// Gets binary data of the entity (code 310)
    /// </summary>
    public byte[] GetBytes()
    {
        return extensionData.GetBinaryValue();
    }

    /// <summary>
    /// Sets binary data of the entity (code 310)
    /// </summary>
    public void SetBytes(byte[] value)
    {
        extensionData.SetBinaryValue(value);
    }

    public klf GetKind()
    {
        // Casts the stored short straight to klf without a range check; SetKind casts back to
        // short, so the value round-trips unchanged.
        return (klf)shadowMode.GetValue52();
    }

    public void SetKind(klf value)
    {
        shadowMode.SetValue((short)value);
    }

    /// <summary>
    /// Gets the space the figure is positioned in
    /// </summary>
    public ObjectKind GetMode()
    {
        // Casts the stored short directly, so the result is a named ObjectKind member only when
        // the value was written by SetMode or is the constructor's default of 0.
        return (ObjectKind)space.GetValue52();
    }

    /// <summary>
    /// Sets the space the figure is positioned in
    /// </summary>
    public void SetMode(ObjectKind value)
    {
        // Only model space (0) and paper space (1) are accepted; any other value throws
        // DxfImageException and leaves the entry unchanged.
        switch (value)
        {
            case ObjectKind.ModelSpace:
                space.SetValue(0);
                return;
            case ObjectKind.PaperSpace:
                space.SetValue(1);
                return;
            default:
                throw new DxfImageException(StringTable.GetString(1522676444));
        }
    }

    public int GetTransparency()
    {
        return transparency.GetValue52();
    }

    public void SetTransparency(int value)
    {
        transparency.SetValue(value);
    }

    public virtual short GetShortValue()
    {
        return visibility.GetValue52();
    }

    public virtual void SetShortValue(short value)
    {
        visibility.SetValue(value);
    }

    public string GetTag()
    {
        return GetHeader().abaq();
    }

    public void SetTag(string value)
    {
        GetHeader().abar(value);
    }

    public byte GetByteValue()
    {
        return byteValue;
    }

    public void SetByteValue(byte value)
    {
        byteValue = value;
    }

    public int GetIntValue()
    {
        return intValue;
    }

    public void SetIntValue(int value)
    {
        intValue = value;
    }

    public bool GetFlagA()
    {
        return flagA;
    }

    public void SetFlagA(bool value)
    {
        flagA = value;
    }

    public bool GetFlagB()
    {
        return flagB;
    }

    public void SetFlagB(bool value)
    {
        flagB = value;
    }

    public bool GetFlagC()
    {
        return flagC;
    }

    public void SetFlagC(bool value)
    {
        flagC = value;
    }

    public bool GetFlagD()
    {
        return flagD;
    }

    public void SetFlagD(bool value)
    {
        flagD = value;
    }

    public byte GetSmallByte()
    {
        return smallByte;
    }

    public void SetSmallByte(byte value)
    {
        smallByte = value;
    }

    /// <summary>
    /// Records entity in the stream
    /// </summary>
    internal void WriteEntity(CadDxfWriter writer, StreamContainer streamContainer,
        string additionalText, bool isBlock)
    {

        // The type name comes first: additionalText when it is non-empty, otherwise the name of
        // the entity type's enum member.
        writer.cmfj(streamContainer,
            StringTable.GetString(1522932355),
            string.IsNullOrEmpty(additionalText) ? GetEntityType().ToString() : additionalText, CadAcadVersion.NONE, 3, 1);

        // handle, in DXF field 5
        writer.cmfj(streamContainer,
            5.ToString(),
            GetLayerName(), CadAcadVersion.NONE, 3, 1);

        writer.WriteExtendedData(GetViewport(), string.Empty, streamContainer);

        writer.WriteValue(streamContainer, GetSoftOwnerObject());

        // Unlike the cmfj calls around it, this one passes AC1012 rather than NONE as the version
        // argument.
        writer.cmfj(streamContainer,
                StringTable.GetString(1522881431),
                StringTable.GetString(1522676461),
                CadAcadVersion.AC1012, 3, 1);

        // From here on, most codes go through WriteAttribute, which receives EntityTable and the
        // same key the constructor passed to AddEntity.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad067, (int)GetMode(), StringTable.GetString(1522676461));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad410, GetLayoutName(), StringTable.GetString(1522676461));
        // Code 8 uses GetName2, so an unset name entry still writes its fallback value.
        writer.cmfj(streamContainer,
                8.ToString(),
                GetName2(),
                CadAcadVersion.NONE, 3, 1);
        // Code 6 is skipped while the layer name still equals its constructor default; the written
        // value is read from EntityTable, not from GetLabel.
        if (GetLabel() != StringDefaults.bvqa())
        {
            writer.WriteValue(streamContainer, EntityTable[StringTable.GetString(1522676461)][CadEntityAttribute.Cad006]);
        }

        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad160, GetThickness().GetValue52(), StringTable.GetString(1522676461));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad347, GetLineTypeName(), StringTable.GetString(1522676461));
        // Code 62 is written only when the color entry is locked, so a color index left at its
        // default is omitted entirely.
        if (HasColorIndex())
        {
            writer.cmfj(streamContainer,
                62.ToString(),
                GetIndex(),
                CadAcadVersion.NONE, 3, 1);
        }


        // Block output leaves out code 92 and the code 310 binary payload; both are written for
        // every other entity.
        if (!isBlock)
        {
            writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad092, GetCount(), StringTable.GetString(1522676461));

            // An empty payload, as set by the constructor, writes nothing under code 310;
            // otherwise the whole array goes to WriteByteChunks with 254 as its last argument.
            if (GetBytes().Length != 0)
            {
                writer.WriteByteChunks(GetBytes(), streamContainer, CadEntityAttribute.Cad310, 254);
            }
        }

        // An unset code 420 value is passed as 0.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad420, GetOptionalIndex() ?? 0, StringTable.GetString(1522676461));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad440, GetTransparency(), StringTable.GetString(1522676461));
        // GetShortValue is virtual, so a subclass can change the code 60 value written here.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad060, GetShortValue(), StringTable.GetString(1522676461));

        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad430, GetPlotStyleName(), StringTable.GetString(1522676461));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad048, GetWeight(), StringTable.GetString(1522676461));

        // Visual style and thickness are read through GetValue52 on the entry, because their
        // getters return the entry rather than its value.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad348, GetVisualStyle().GetValue52(), StringTable.GetString(1522676461));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad370, GetShortCode(), StringTable.GetString(1522676461));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad390, GetMaterialName(), StringTable.GetString(1522676461));
        // GetKind returns klf, so it is cast back to short to match the short value stored in the
        // entry.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad284, (short)GetKind(), StringTable.GetString(1522676461)); // code - 284
    }

    /// <summary>
    /// Copy entity property values from another base entity instance 
    /// </summary>
    internal override void CopyFrom(CadDocumentBase e)
    {
        // The base part is always copied. The entry fields are assigned only when e is a
        // CadEntity5; for any other type, only the base part is copied.
        base.CopyFrom(e);

        CadEntity5 entity = e as CadEntity5;
        if (entity != null)
        {
            // Each entry field is assigned from the source's field. The child list and the plain
            // byte, int and flag fields are not assigned here.
            space = entity.space;
            name = entity.name;

            layerName = entity.layerName;
            lineTypeName = entity.lineTypeName;

            colorIndex = entity.colorIndex;
            lineWeight = entity.lineWeight;
            linetypeScale = entity.linetypeScale;
            visibility = entity.visibility;
            colorRgb = entity.colorRgb;

            extensionData = entity.extensionData;

            layoutName = entity.layoutName;
            trueColor = entity.trueColor;
            plotStyleName = entity.plotStyleName;
            transparency = entity.transparency;
            materialName = entity.materialName;
            shadowMode = entity.shadowMode;

            // Assigns the enum field directly instead of calling SetEntityType.
            entityType = entity.entityType;
            // Thickness and visual style are taken through the source's getters, which return the
            // same fields that are read directly above.
            thickness = entity.GetThickness();
            visualStyle = entity.GetVisualStyle();
        }
    }


    /// <summary>
    /// Writes entity and its linked entities to the stream
    /// </summary>
    public void WriteToStream(CadDxfWriter writer, StreamContainer streamContainer)
    {
        // The entity's own data is written before its children, and each child then writes itself
        // through its own WriteToStream, in list order.
        WriteEntityData(writer, streamContainer);

        foreach (INodeBase item in GetChildren())
        {
            item.WriteToStream(writer, streamContainer);
        }
    }
}
