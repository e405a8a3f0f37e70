[LabelAttribute]
internal sealed partial class CadLightEntity : CadEntity5
{
    /// <summary>
    /// Each scalar property is created through the factory for its attribute code with the same
    /// owner string: Cad090, Cad091, Cad095 and Cad070.
    /// </summary>
    public CadLightEntity()
    {
        version = (CadInt32EntityProperty)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090, (CadDocumentBase)this, StringTable.GetString(1522673997));
        lightType = (CadInt32EntityProperty)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091, (CadDocumentBase)this, StringTable.GetString(1522673997));
        intensity = (CadInt32EntityProperty)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad095, (CadDocumentBase)this, StringTable.GetString(1522673997));
        shadowType = (CadShortEntry)CadAttributeFactory.CreateEntity(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522673997));
        graphicsData = new CadBinaryEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310, AttributeDataKind.StringTypeTexts);
        // Starts as an empty array, so GetGraphicsData returns a non-null value until
        // SetGraphicsData stores something else.
        graphicsData.SetBinaryValue(new byte[0]);
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.GRAPHICSDATACONTAINER);
    }

    /// <summary>
    /// Reads objects from the stored graphics bytes using the given settings. A new reader is built
    /// on every call.
    /// </summary>
    internal System.Collections.Generic.List<BinaryBufferReader> ParseEntities(ChannelSettings settings)
    {
        return new ObjectStreamReader(graphicsData.GetBinaryValue(), settings).ReadObjects();
    }

    internal int GetVersion()
    {
        return version.diqf();
    }

    internal int GetLightType()
    {
        return lightType.diqf();
    }

    internal void SetLightType(int value)
    {
        lightType.diqg(value);
    }

    internal byte[] GetGraphicsData()
    {
        return graphicsData.GetBinaryValue();
    }

    internal void SetGraphicsData(byte[] value)
    {
        graphicsData.SetBinaryValue(value);
    }

    internal short GetShadowType()
    {
        return shadowType.diqf();
    }

    internal void SetShadowType(short value)
    {
        shadowType.diqg(value);
    }

    internal int GetIntensity()
    {
        return intensity.diqf();
    }

    internal void SetIntensity(int value)
    {
        intensity.diqg(value);
    }

    /// <summary>
    /// Writes this entity as a LIGHT proxy entity. The light type goes into the owner-handle
    /// setter, the shadow type into the content format, the intensity into the graphics-data count,
    /// and GetBytes() into the proxy data. The proxy then does the actual writing.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        CadProxyEntity proxy = new CadProxyEntity();
        proxy.CopyFrom(this);
        proxy.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.LIGHT);
        proxy.SetOwnerHandle(GetLightType());
        proxy.SetContentFormat(GetShadowType());
        proxy.SetGraphicsDataCount(GetIntensity());
        proxy.GetProxyData().SetBinaryValue(GetBytes());
        proxy.SetText(StringTable.GetString(1522673953));
        proxy.WriteEntityData(writer, stream);
    }
}
