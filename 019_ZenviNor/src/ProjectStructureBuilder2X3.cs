/*
 * Writes a minimal IFC2X3 model into an entity collection. It first adds a fixed scaffold with
 * entity labels 1 to 18, then adds one polyline for each markup-set document. The scaffold links
 * units, an origin placement, a geometric context, a project, a site and a single building element
 * proxy whose one shape representation collects the polylines. AddPolyline finds that
 * representation by label 15, so CreateProjectStructure must run first on the same collection. A
 * label counter passed by reference gives every polyline and point its own label after 18.
 */
using System;

internal sealed class ProjectStructureBuilder2X3 : IPartRenderer
{
  public void Render(IIfcEntityCollection entities, ICadDocument[] documents)
  {
    this.CreateProjectStructure(entities);
    // 19 is the first label after the 18 scaffold entities.
    int label = 19;
    foreach (ICadDocument document in documents)
    {
      // Documents that are not markup sets are skipped and use up no labels.
      if (document is IMarkupSet markupSet)
        this.AddPolyline(entities, markupSet, ref label);
    }
  }

  private void CreateProjectStructure(IIfcEntityCollection entities)
  {
    // Three SI units follow, with labels 1 to 3: metre for length, square metre for area and
    // radian for plane angle.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSIUnit2X3 ifcSiUnit2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSIUnit2X3();
    ifcSiUnit2X3_1.EntityLabel = 1;
    ifcSiUnit2X3_1.Name = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3.METRE);
    ifcSiUnit2X3_1.UnitType = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3.LENGTHUNIT);
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcSiUnit2X3_1);
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSIUnit2X3 ifcSiUnit2X3_2 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSIUnit2X3();
    ifcSiUnit2X3_2.EntityLabel = 2;
    ifcSiUnit2X3_2.Name = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3.SQUARE_METRE);
    ifcSiUnit2X3_2.UnitType = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3.AREAUNIT);
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcSiUnit2X3_2);
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSIUnit2X3 ifcSiUnit2X3_3 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSIUnit2X3();
    ifcSiUnit2X3_3.EntityLabel = 3;
    ifcSiUnit2X3_3.Name = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSIUnitName2X3.RADIAN);
    ifcSiUnit2X3_3.UnitType = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3.PLANEANGLEUNIT);
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcSiUnit2X3_3);
    // Label 4 gathers the three units so the project can reference them as one assignment.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcUnitAssignment2X3 ifcUnitAssignment2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcUnitAssignment2X3();
    ifcUnitAssignment2X3_1.EntityLabel = 4;
    ifcUnitAssignment2X3_1.Units = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit2X3))
    {
      new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit2X3()
      {
        Value = ifcSiUnit2X3_1
      },
      new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit2X3()
      {
        Value = ifcSiUnit2X3_2
      },
      new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit2X3()
      {
        Value = ifcSiUnit2X3_3
      }
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcUnitAssignment2X3_1);
    // Label 5 is the X direction (1,0,0), used below as the placement's reference direction.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDirection2X3 ifcDirection2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDirection2X3();
    ifcDirection2X3_1.EntityLabel = 5;
    ifcDirection2X3_1.DirectionRatios = new ZenviNor.FileFormats.Ifc.IfcCollection<double>(typeof (double))
    {
      1.0,
      0.0,
      0.0
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcDirection2X3_1);
    // Label 6 is the Z direction (0,0,1), used as the placement's axis.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDirection2X3 ifcDirection2X3_2 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDirection2X3();
    ifcDirection2X3_2.EntityLabel = 6;
    ifcDirection2X3_2.DirectionRatios = new ZenviNor.FileFormats.Ifc.IfcCollection<double>(typeof (double))
    {
      0.0,
      0.0,
      1.0
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcDirection2X3_2);
    // Label 7 is the origin point (0,0,0).
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianPoint2X3 ifcCartesianPoint2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianPoint2X3();
    ifcCartesianPoint2X3_1.EntityLabel = 7;
    ifcCartesianPoint2X3_1.Coordinates = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3))
    {
      new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3()
      {
        Value = 0.0
      },
      new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3()
      {
        Value = 0.0
      },
      new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3()
      {
        Value = 0.0
      }
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcCartesianPoint2X3_1);
    // Label 8 puts the origin with Z up and X as the reference direction. Both the context's world
    // coordinate system and local placement 14 reuse it.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAxis2Placement3D2X3 ifcAxis2Placement3D2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAxis2Placement3D2X3();
    ifcAxis2Placement3D2X3_1.EntityLabel = 8;
    ifcAxis2Placement3D2X3_1.Location = ifcCartesianPoint2X3_1;
    ifcAxis2Placement3D2X3_1.Axis = ifcDirection2X3_2;
    ifcAxis2Placement3D2X3_1.RefDirection = ifcDirection2X3_1;
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcAxis2Placement3D2X3_1);
    // Label 9 is a two-component direction (0,1), used as the context's true north.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDirection2X3 ifcDirection2X3_3 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDirection2X3();
    ifcDirection2X3_3.EntityLabel = 9;
    ifcDirection2X3_3.DirectionRatios = new ZenviNor.FileFormats.Ifc.IfcCollection<double>(typeof (double))
    {
      0.0,
      1.0
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcDirection2X3_3);
    // Label 10 is the single 3D context, with precision 1e-5. Its context type uses the same
    // resource string as the representation type and identifier of label 15.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGeometricRepresentationContext2X3 ifcGeometricRepresentationContext2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGeometricRepresentationContext2X3();
    ifcGeometricRepresentationContext2X3_1.EntityLabel = 10;
    ifcGeometricRepresentationContext2X3_1.ContextType = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3()
    {
      Value = ResourceStrings2.GetString(-923325973)
    };
    ifcGeometricRepresentationContext2X3_1.CoordinateSpaceDimension = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDimensionCount2X3()
    {
      Value = 3L
    };
    ifcGeometricRepresentationContext2X3_1.Precision = 1E-05;
    ifcGeometricRepresentationContext2X3_1.WorldCoordinateSystem = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAxis2Placement2X3()
    {
      Value = ifcAxis2Placement3D2X3_1
    };
    ifcGeometricRepresentationContext2X3_1.TrueNorth = ifcDirection2X3_3;
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcGeometricRepresentationContext2X3_1);
    // Label 11 is the project. Each rooted object gets a fresh GUID, formatted with a format
    // string taken from ResourceStrings2, so two runs never produce the same ids.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProject2X3 ifcProject2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProject2X3()
    {
      EntityLabel = 11
    };
    ifcProject2X3_1.GlobalId = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGloballyUniqueId2X3()
    {
      Value = Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889))
    };
    // The project ties together the unit assignment and the context built above.
    ifcProject2X3_1.UnitsInContext = ifcUnitAssignment2X3_1;
    ifcProject2X3_1.RepresentationContexts = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentationContext2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentationContext2X3))
    {
      ifcGeometricRepresentationContext2X3_1
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcProject2X3_1);
    // Label 12 is the site, marked as a complete element.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSite2X3 ifcSite2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSite2X3()
    {
      EntityLabel = 12
    };
    ifcSite2X3_1.GlobalId = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGloballyUniqueId2X3()
    {
      Value = Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889))
    };
    ifcSite2X3_1.CompositionType = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElementCompositionEnum2X3?(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElementCompositionEnum2X3.ELEMENT);
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcSite2X3_1);
    // Label 13 places the site under the project in the spatial tree.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAggregates2X3 ifcRelAggregates2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAggregates2X3()
    {
      EntityLabel = 13
    };
    ifcRelAggregates2X3_1.RelatingObject = ifcProject2X3_1;
    ifcRelAggregates2X3_1.RelatedObjects = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3))
    {
      ifcSite2X3_1
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcRelAggregates2X3_1);
    // Label 14 sets only a relative placement, at the shared origin axis placement 8.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLocalPlacement2X3 ifcLocalPlacement2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLocalPlacement2X3()
    {
      EntityLabel = 14
    };
    ifcLocalPlacement2X3_1.RelativePlacement = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAxis2Placement2X3()
    {
      Value = ifcAxis2Placement3D2X3_1
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcLocalPlacement2X3_1);
    // Label 15 is the shape representation that collects the polylines. Its Items list starts
    // empty, and AddPolyline looks it up by this exact label, so changing the label or the entity
    // type breaks that lookup.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcShapeRepresentation2X3 ifcShapeRepresentation2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcShapeRepresentation2X3()
    {
      EntityLabel = 15
    };
    ifcShapeRepresentation2X3_1.ContextOfItems = ifcGeometricRepresentationContext2X3_1;
    ifcShapeRepresentation2X3_1.RepresentationType = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3()
    {
      Value = ResourceStrings2.GetString(-923325973)
    };
    ifcShapeRepresentation2X3_1.RepresentationIdentifier = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3()
    {
      Value = ResourceStrings2.GetString(-923325973)
    };
    ifcShapeRepresentation2X3_1.Items = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentationItem2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentationItem2X3));
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcShapeRepresentation2X3_1);
    // Label 16 wraps representation 15 so a product can carry it.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProductDefinitionShape2X3 ifcProductDefinitionShape2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProductDefinitionShape2X3()
    {
      EntityLabel = 16
    };
    ifcProductDefinitionShape2X3_1.Representations = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentation2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentation2X3))
    {
      ifcShapeRepresentation2X3_1
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcProductDefinitionShape2X3_1);
    // Label 17 is the one proxy element. It carries placement 14 and shape 16, so every polyline
    // from every markup set becomes geometry of this single element.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBuildingElementProxy2X3 ifcBuildingElementProxy2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBuildingElementProxy2X3()
    {
      EntityLabel = 17
    };
    ifcBuildingElementProxy2X3_1.GlobalId = new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcGloballyUniqueId2X3()
    {
      Value = Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889))
    };
    ifcBuildingElementProxy2X3_1.ObjectPlacement = ifcLocalPlacement2X3_1;
    ifcBuildingElementProxy2X3_1.Representation = ifcProductDefinitionShape2X3_1;
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcBuildingElementProxy2X3_1);
    // Label 18 puts the proxy into the site, finishing the scaffold at the label just below
    // Render's starting value of 19.
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelContainedInSpatialStructure2X3 ifcRelContainedInSpatialStructure2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelContainedInSpatialStructure2X3()
    {
      EntityLabel = 18
    };
    ifcRelContainedInSpatialStructure2X3_1.RelatingStructure = ifcSite2X3_1;
    ifcRelContainedInSpatialStructure2X3_1.RelatedElements = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3))
    {
      ifcBuildingElementProxy2X3_1
    };
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcRelContainedInSpatialStructure2X3_1);
  }

  private void AddPolyline(IIfcEntityCollection entities, IMarkupSet markupSet, ref int label)
  {
    // Each entry becomes one vertex, in the order the markup set returns them.
    Vector3D2[] points = markupSet.GetEntries();
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPolyline2X3 ifcPolyline2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPolyline2X3();
    // The polyline takes the current label before its points, so its points get the labels that
    // follow it.
    ifcPolyline2X3_1.EntityLabel = label;
    ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPolyline2X3 ifcPolyline2X3_2 = ifcPolyline2X3_1;
    // Points starts empty and is filled in the loop below; the polyline is added to the collection
    // before any of its points.
    ifcPolyline2X3_2.Points = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianPoint2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianPoint2X3));
    entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcPolyline2X3_2);
    ++label;
    ZenviNor.FileFormats.Ifc.IIfcEntity shapeEntity;
    // This relies on CreateProjectStructure having already added the label 15 representation to
    // the same collection; the cast on the next line assumes that entity's type.
    entities.TryGetEntity(15, out shapeEntity);
    ((ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcShapeRepresentation2X3) shapeEntity).Items.Add(ifcPolyline2X3_2);
    // Each vertex becomes its own point entity with the next label, holding X, Y and Z as length
    // measures. Example: with the counter at 19 and three vertices, the polyline gets 19, the
    // points get 20, 21 and 22, and the counter ends at 23 for the next markup set.
    foreach (Vector3D2 point in points)
    {
      ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianPoint2X3 ifcCartesianPoint2X3_1 = new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCartesianPoint2X3()
      {
        EntityLabel = label
      };
      ifcCartesianPoint2X3_1.Coordinates = new ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3>(typeof (ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3))
      {
        new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3()
        {
          Value = point.GetX()
        },
        new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3()
        {
          Value = point.GetY()
        },
        new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3()
        {
          Value = point.GetZ()
        }
      };
      entities.AddEntity((ZenviNor.FileFormats.Ifc.IIfcEntity) ifcCartesianPoint2X3_1);
      ifcPolyline2X3_2.Points.Add(ifcCartesianPoint2X3_1);
      ++label;
    }
  }
}
