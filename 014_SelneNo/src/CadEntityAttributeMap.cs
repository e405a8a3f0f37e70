/// <summary>
/// Holds a handler for each entity attribute and reads the attributes of an entity in order.
/// </summary>
[LabelAttribute]
internal sealed partial class CadEntityAttributeMap
{
    ///<summary>
    /// Initializes a new instance with a handler for each entity attribute.
    ///</summary>
    public CadEntityAttributeMap()
    {
        blockHandler = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad007);
        textHeightHandler = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad140);
        shapeFlagHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad170);
        colorHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad062);
        lineTypeHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad063);
        transparencyHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad283);
        positionHandler = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        normalHandler = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091);
        nameHandler = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
        scaleXHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad274);
        scaleYHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad284);
        scaleZHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad064);
        rotationHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad275);
        obliqueHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad285);
        thicknessHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad065);
        extrusionHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad276);
        clipHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad286);
        codeHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad066);
        styleHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad277);
        viewHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad287);
        visibilityHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad067);
        flagHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad278);
        markerHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad288);
        spaceHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad068);
        layerHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad279);
        alignmentHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad289);
        ownerHandler = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad069);
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute001
    /// </summary>
    public CadStringEntry NameHandler()
    {
        return nameHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute001
    /// </summary>
    public void NameHandler(CadStringEntry value)
    {
        nameHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute007
    /// </summary>
    public CadStringEntry BlockHandler()
    {
        return blockHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute007
    /// </summary>
    public void BlockHandler(CadStringEntry value)
    {
        blockHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute140
    /// </summary>
    public CadDoubleProperty TextHeightHandler()
    {
        return textHeightHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute140
    /// </summary>
    public void TextHeightHandler(CadDoubleProperty value)
    {
        textHeightHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute170
    /// </summary>
    public CadShortEntry ShapeFlagHandler()
    {
        return shapeFlagHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute170
    /// </summary>
    public void ShapeFlagHandler(CadShortEntry value)
    {
        shapeFlagHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute062
    /// </summary>
    public CadShortEntry ColorHandler()
    {
        return colorHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute062
    /// </summary>
    public void ColorHandler(CadShortEntry value)
    {
        colorHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute063
    /// </summary>
    public CadShortEntry LineTypeHandler()
    {
        return lineTypeHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute063
    /// </summary>
    public void LineTypeHandler(CadShortEntry value)
    {
        lineTypeHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute283
    /// </summary>
    public CadShortEntry TransparencyHandler()
    {
        return transparencyHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute283
    /// </summary>
    public void TransparencyHandler(CadShortEntry value)
    {
        transparencyHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute090
    /// </summary>
    public CadInt32EntityProperty PositionHandler()
    {
        return positionHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute090
    /// </summary>
    public void PositionHandler(CadInt32EntityProperty value)
    {
        positionHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute091
    /// </summary>
    public CadInt32EntityProperty NormalHandler()
    {
        return normalHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute091
    /// </summary>
    public void NormalHandler(CadInt32EntityProperty value)
    {
        normalHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute274
    /// </summary>
    public CadShortEntry ScaleXHandler()
    {
        return scaleXHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute274
    /// </summary>
    public void ScaleXHandler(CadShortEntry value)
    {
        scaleXHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute284
    /// </summary>
    public CadShortEntry ScaleYHandler()
    {
        return scaleYHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute284
    /// </summary>
    public void ScaleYHandler(CadShortEntry value)
    {
        scaleYHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute064
    /// </summary>
    public CadShortEntry ScaleZHandler()
    {
        return scaleZHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute064
    /// </summary>
    public void ScaleZHandler(CadShortEntry value)
    {
        scaleZHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute275
    /// </summary>
    public CadShortEntry RotationHandler()
    {
        return rotationHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute275
    /// </summary>
    public void RotationHandler(CadShortEntry value)
    {
        rotationHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute285
    /// </summary>
    public CadShortEntry ObliqueHandler()
    {
        return obliqueHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute285
    /// </summary>
    public void ObliqueHandler(CadShortEntry value)
    {
        obliqueHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute065
    /// </summary>
    public CadShortEntry ThicknessHandler()
    {
        return thicknessHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute065
    /// </summary>
    public void ThicknessHandler(CadShortEntry value)
    {
        thicknessHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute276
    /// </summary>
    public CadShortEntry ExtrusionHandler()
    {
        return extrusionHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute276
    /// </summary>
    public void ExtrusionHandler(CadShortEntry value)
    {
        extrusionHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute286
    /// </summary>
    public CadShortEntry ClipHandler()
    {
        return clipHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute286
    /// </summary>
    public void ClipHandler(CadShortEntry value)
    {
        clipHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute066
    /// </summary>
    public CadShortEntry CodeHandler()
    {
        return codeHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute066
    /// </summary>
    public void CodeHandler(CadShortEntry value)
    {
        codeHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute277
    /// </summary>
    public CadShortEntry StyleHandler()
    {
        return styleHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute277
    /// </summary>
    public void StyleHandler(CadShortEntry value)
    {
        styleHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute287
    /// </summary>
    public CadShortEntry ViewHandler()
    {
        return viewHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute287
    /// </summary>
    public void ViewHandler(CadShortEntry value)
    {
        viewHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute067
    /// </summary>
    public CadShortEntry VisibilityHandler()
    {
        return visibilityHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute067
    /// </summary>
    public void VisibilityHandler(CadShortEntry value)
    {
        visibilityHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute278
    /// </summary>
    public CadShortEntry FlagHandler()
    {
        return flagHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute278
    /// </summary>
    public void FlagHandler(CadShortEntry value)
    {
        flagHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute288
    /// </summary>
    public CadShortEntry MarkerHandler()
    {
        return markerHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute288
    /// </summary>
    public void MarkerHandler(CadShortEntry value)
    {
        markerHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute068
    /// </summary>
    public CadShortEntry SpaceHandler()
    {
        return spaceHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute068
    /// </summary>
    public void SpaceHandler(CadShortEntry value)
    {
        spaceHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute279
    /// </summary>
    public CadShortEntry LayerHandler()
    {
        return layerHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute279
    /// </summary>
    public void LayerHandler(CadShortEntry value)
    {
        layerHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute289
    /// </summary>
    public CadShortEntry AlignmentHandler()
    {
        return alignmentHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute289
    /// </summary>
    public void AlignmentHandler(CadShortEntry value)
    {
        alignmentHandler = value;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute069
    /// </summary>
    public CadShortEntry OwnerHandler()
    {
        return ownerHandler;
    }
    /// <summary>
    /// CadEntityAttributeRule that corresponds to CadEntityAttribute069
    /// </summary>
    public void OwnerHandler(CadShortEntry value)
    {
        ownerHandler = value;
    }
    /// <summary>
    /// Attributes are consumed in one fixed order, each at most once. After a match the next header
    /// is fetched from the container and tested against the following attributes only. An attribute
    /// that arrives out of this order, or one not listed, stops matching for all later checks and
    /// is returned to the caller unconsumed. Example: Cad140 then Cad007 reads Cad140 and returns
    /// at Cad007.
    /// </summary>
    internal CadEntityValue ReadEntity(CadEntityValue value, IPageContainer container)
    {
        // Each check must come after the previous one, because value is replaced whenever a
        // handler consumes it.
        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad007)
        {
            blockHandler.twa(value);
            // The header fetched here becomes the value tested by every later check and, if none
            // match, the return value.
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad140)
        {
            textHeightHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad170)
        {
            shapeFlagHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad062)
        {
            colorHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad063)
        {
            lineTypeHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad283)
        {
            transparencyHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090)
        {
            positionHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091)
        {
            normalHandler.twa(value);
            value = container.GetHeader();
        }

        // Cad001 is tested after the numeric position attributes here, though the constructor and
        // accessors list it first; the read order is set by these checks, not by field order.
        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001)
        {
            nameHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad274)
        {
            scaleXHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad284)
        {
            scaleYHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad064)
        {
            scaleZHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad275)
        {
            rotationHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad285)
        {
            obliqueHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad065)
        {
            thicknessHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad276)
        {
            extrusionHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad286)
        {
            clipHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad066)
        {
            codeHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad277)
        {
            styleHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad287)
        {
            viewHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad067)
        {
            visibilityHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad278)
        {
            flagHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad288)
        {
            markerHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad068)
        {
            spaceHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad279)
        {
            layerHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad289)
        {
            alignmentHandler.twa(value);
            value = container.GetHeader();
        }

        if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad069)
        {
            ownerHandler.twa(value);
            value = container.GetHeader();
        }

        // The returned value is the first header this map did not consume, so the caller continues
        // parsing from it.
        return value;
    }
}
