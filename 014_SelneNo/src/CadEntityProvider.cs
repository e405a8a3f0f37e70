/*
 * Builds a concrete dimension entity from this provider's data. The constructor creates four
 * CadPoints from attribute triples and registers each one with this object. CreateEntity picks an
 * entity type from GetFlags, copies this provider into it and then hands it the points that type
 * uses. Flag values 0 to 6 map to seven entity types, and any other value yields null.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadEntityProvider : CadDimensionEntity3
{
    private CadPoint firstPoint;
    private CadPoint secondPoint;
    private CadPoint thirdPoint;
    private CadPoint fourthPoint;
    /// <summary>
    /// Each point is built from three attributes in the series 13/23/33 to 16/26/36. All four
    /// points are saved under the same string-table key, with this provider passed along.
    /// </summary>
    public CadEntityProvider()
    {
        firstPoint = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        secondPoint = new CadPoint(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034);
        thirdPoint = new CadPoint(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035);
        fourthPoint = new CadPoint(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036);
        firstPoint.SaveTo(StringTable.GetString(1522675410), this);
        secondPoint.SaveTo(StringTable.GetString(1522675410), this);
        thirdPoint.SaveTo(StringTable.GetString(1522675410), this);
        fourthPoint.SaveTo(StringTable.GetString(1522675410), this);
    }

    /// <summary>
    /// The flag picks the type. For example, 2 gives a DimensionEntity4 that receives all four
    /// points, while 0 and 1 receive only the first and second points. Points are set only after
    /// CopyFrom, so they are applied last. A flag outside 0 to 6 leaves entity null, and the method
    /// returns null without copying anything.
    /// </summary>
    public CadEntity5 CreateEntity()
    {
        CadEntity5 entity = null;
        if (GetFlags() == 0)
        {
            entity = new CadDimensionEntity();
        }
        if (GetFlags() == 1)
        {
            entity = new EntityHandlerOne();
        }
        if (GetFlags() == 2)
        {
            entity = new DimensionEntity4();
        }
        if (GetFlags() == 3)
        {
            entity = new CadDimensionEntity2();
        }
        if (GetFlags() == 4)
        {
            entity = new DimensionEntity();
        }
        if (GetFlags() == 5)
        {
            entity = new ZendadorProvider();
        }
        if (GetFlags() == 6)
        {
            entity = new DimensionEntity3();
        }
        if (entity != null)
        {
            entity.CopyFrom(this);
            // The flag is read again here. Each cast matches the type created above for the same
            // flag value, so as cannot yield null on these branches.
            if (GetFlags() == 0)
            {
                CadDimensionEntity dimension = entity as CadDimensionEntity;
                dimension.SetStartPoint(firstPoint);
                dimension.SetEndPoint(secondPoint);
            }
            if (GetFlags() == 1)
            {
                EntityHandlerOne handler = entity as EntityHandlerOne;
                handler.SetStartPoint(firstPoint);
                handler.SetEndPoint(secondPoint);
            }
            if (GetFlags() == 2)
            {
                DimensionEntity4 dimension4 = entity as DimensionEntity4;
                dimension4.SetThirdPoint(thirdPoint);
                dimension4.SetFirstPoint(firstPoint);
                dimension4.SetSecondPoint(secondPoint);
                dimension4.SetFourthPoint(fourthPoint);
            }
            // Types 3 and 4 receive only the third point, and type 5 (ZendadorProvider) receives no
            // points after the copy.
            if (GetFlags() == 3)
            {
                ((CadDimensionEntity2)entity).SetGeometry(thirdPoint);
            }
            if (GetFlags() == 4)
            {
                ((DimensionEntity)entity).SetDefinitionPoints(thirdPoint);
            }
            if (GetFlags() == 6)
            {
                DimensionEntity3 dimension3 = entity as DimensionEntity3;
                dimension3.SetPrimaryAttributes(firstPoint);
                dimension3.SetSecondaryAttributes(secondPoint);
            }
            return entity;
        }
        return null;
    }
}
