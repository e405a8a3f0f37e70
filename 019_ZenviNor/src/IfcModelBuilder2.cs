/*
 * Writes a fixed IFC4 skeleton, labelled 1 to 18, into the collection, then adds one polyline per
 * markup set. The skeleton holds units, a world placement, a geometric context, a project
 * aggregating a site, and a proxy element contained in that site. The proxy's product shape holds
 * one shape representation. Every polyline is added to that shared shape, so all markup geometry
 * hangs off the single proxy. AddModelStructure must run before AddPolyline, which looks the shape
 * up by its label.
 */
using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Builds a minimal IFC4 model and adds the polylines of markup sets to it.
/// </summary>
internal sealed class IfcModelBuilder2 : IPartRenderer
{
    /// <summary>
    /// Must match the label AddModelStructure gives the shape representation, since AddPolyline
    /// finds the shape by this value.
    /// </summary>
    private const int ShapeRepresentationLabel = 15;
    /// <summary>
    /// Starts after the 18 fixed labels. Adding fixed entities means raising this value, or labels
    /// will collide.
    /// </summary>
    private const int FirstFreeLabel = 19;

    /// <summary>
    /// Documents that are not IMarkupSet are skipped. The label is passed by ref, so numbering
    /// continues across sets: a 3-point set uses 19 to 22, and the next set starts at 23.
    /// </summary>
    public void Render(IIfcEntityCollection collection, ICadDocument[] documents)
    {
        AddModelStructure(collection);

        var entityLabel = FirstFreeLabel;
        foreach (var document in documents)
        {
            var markupSet = document as IMarkupSet;
            if (markupSet != null)
            {
                AddPolyline(collection, markupSet, ref entityLabel);
            }
        }
    }

    private static void AddModelStructure(IIfcEntityCollection collection)
    {
        var lengthUnit = new IfcSIUnit4
        {
            EntityLabel = 1,
            Name = IfcSIUnitName4.METRE,
            UnitType = IfcUnitEnum4.LENGTHUNIT
        };
        collection.AddEntity(lengthUnit);

        var areaUnit = new IfcSIUnit4
        {
            EntityLabel = 2,
            Name = IfcSIUnitName4.SQUARE_METRE,
            UnitType = IfcUnitEnum4.AREAUNIT
        };
        collection.AddEntity(areaUnit);

        var angleUnit = new IfcSIUnit4
        {
            EntityLabel = 3,
            Name = IfcSIUnitName4.RADIAN,
            UnitType = IfcUnitEnum4.PLANEANGLEUNIT
        };
        collection.AddEntity(angleUnit);

        // The three SI units are wrapped as IfcUnit4 select values, and the project refers to this
        // assignment.
        var units = new IfcUnitAssignment4 { EntityLabel = 4 };
        units.Units = new IfcCollection<IfcUnit4>(typeof(IfcUnit4))
        {
            new IfcUnit4 { Value = lengthUnit },
            new IfcUnit4 { Value = areaUnit },
            new IfcUnit4 { Value = angleUnit }
        };
        collection.AddEntity(units);

        // xAxis and zAxis become the RefDirection and Axis of the placement at the origin.
        var xAxis = new IfcDirection4 { EntityLabel = 5, DirectionRatios = CreateRatios(1d, 0d, 0d) };
        collection.AddEntity(xAxis);

        var zAxis = new IfcDirection4 { EntityLabel = 6, DirectionRatios = CreateRatios(0d, 0d, 1d) };
        collection.AddEntity(zAxis);

        var origin = new IfcCartesianPoint4 { EntityLabel = 7, Coordinates = CreateCoordinates(0d, 0d, 0d) };
        collection.AddEntity(origin);

        var placement = new IfcAxis2Placement3D4
        {
            EntityLabel = 8,
            Location = origin,
            Axis = zAxis,
            RefDirection = xAxis
        };
        collection.AddEntity(placement);

        // Two ratios make this a 2D direction along +Y.
        var trueNorth = new IfcDirection4 { EntityLabel = 9, DirectionRatios = CreateRatios(0d, 1d) };
        collection.AddEntity(trueNorth);

        // A 3D context with precision 1e-05, using the placement as its world coordinate system.
        var context = new IfcGeometricRepresentationContext4
        {
            EntityLabel = 10,
            ContextType = new IfcLabel4 { Value = ResourceStrings2.GetString(-923325973) },
            CoordinateSpaceDimension = new IfcDimensionCount4 { Value = 3L },
            Precision = new IfcReal4 { Value = 1e-05 },
            WorldCoordinateSystem = new IfcAxis2Placement4 { Value = placement },
            TrueNorth = trueNorth
        };
        collection.AddEntity(context);

        var project = new IfcProject4 { EntityLabel = 11 };
        // Guid.NewGuid gives the project, site and proxy new ids on every call.
        project.GlobalId = CreateGlobalId();
        project.UnitsInContext = units;
        project.RepresentationContexts =
            new IfcCollection<IfcRepresentationContext4>(typeof(IfcRepresentationContext4)) { context };
        collection.AddEntity(project);

        var site = new IfcSite4 { EntityLabel = 12 };
        site.GlobalId = CreateGlobalId();
        site.CompositionType = IfcElementCompositionEnum4.ELEMENT;
        collection.AddEntity(site);

        // Links the project to the site as its decomposition.
        var aggregates = new IfcRelAggregates4 { EntityLabel = 13 };
        aggregates.RelatingObject = project;
        aggregates.RelatedObjects = new IfcCollection<IfcObjectDefinition4>(typeof(IfcObjectDefinition4)) { site };
        collection.AddEntity(aggregates);

        var localPlacement = new IfcLocalPlacement4 { EntityLabel = 14 };
        localPlacement.RelativePlacement = new IfcAxis2Placement4 { Value = placement };
        collection.AddEntity(localPlacement);

        // Items starts empty; AddPolyline fills it.
        var shape = new IfcShapeRepresentation4 { EntityLabel = ShapeRepresentationLabel };
        shape.ContextOfItems = context;
        shape.RepresentationType = new IfcLabel4 { Value = ResourceStrings2.GetString(-923325973) };
        shape.RepresentationIdentifier = new IfcLabel4 { Value = ResourceStrings2.GetString(-923325973) };
        shape.Items = new IfcCollection<IfcRepresentationItem4>(typeof(IfcRepresentationItem4));
        collection.AddEntity(shape);

        var productShape = new IfcProductDefinitionShape4 { EntityLabel = 16 };
        productShape.Representations = new IfcCollection<IfcRepresentation4>(typeof(IfcRepresentation4)) { shape };
        collection.AddEntity(productShape);

        // Ties the local placement and the product shape to one element.
        var proxy = new IfcBuildingElementProxy4 { EntityLabel = 17 };
        proxy.GlobalId = CreateGlobalId();
        proxy.ObjectPlacement = localPlacement;
        proxy.Representation = productShape;
        collection.AddEntity(proxy);

        // Places the proxy in the site.
        var containment = new IfcRelContainedInSpatialStructure4 { EntityLabel = 18 };
        containment.RelatingStructure = site;
        containment.RelatedElements = new IfcCollection<IfcProduct4>(typeof(IfcProduct4)) { proxy };
        collection.AddEntity(containment);
    }

    private static void AddPolyline(IIfcEntityCollection collection, IMarkupSet markupSet, ref int entityLabel)
    {
        var points = markupSet.GetEntries();

        // The polyline takes the current label, and its points get the labels after it. Points
        // added later still reach the polyline, because it holds this same collection.
        var polyline = new IfcPolyline4 { EntityLabel = entityLabel };
        polyline.Points = new IfcCollection<IfcCartesianPoint4>(typeof(IfcCartesianPoint4));
        collection.AddEntity(polyline);
        entityLabel++;

        IIfcEntity shape;
        // Relies on label 15 being the shape representation that AddModelStructure added.
        collection.TryGetEntity(ShapeRepresentationLabel, out shape);
        ((IfcShapeRepresentation4) shape).Items.Add(polyline);

        foreach (var point in points)
        {
            var cartesianPoint = new IfcCartesianPoint4 { EntityLabel = entityLabel };
            cartesianPoint.Coordinates = CreateCoordinates(point.GetX(), point.GetY(), point.GetZ());
            collection.AddEntity(cartesianPoint);
            polyline.Points.Add(cartesianPoint);
            entityLabel++;
        }
    }

    private static IfcGloballyUniqueId4 CreateGlobalId()
    {
        return new IfcGloballyUniqueId4 { Value = Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889)) };
    }

    /// <summary>
    /// Adds one IfcReal4 per argument, in order, so the argument count sets the dimension: (1, 0,
    /// 0) is a 3D direction.
    /// </summary>
    private static IfcCollection<IfcReal4> CreateRatios(params double[] values)
    {
        var ratios = new IfcCollection<IfcReal4>(typeof(IfcReal4));
        foreach (var value in values)
        {
            ratios.Add(new IfcReal4 { Value = value });
        }

        return ratios;
    }

    /// <summary>
    /// Builds coordinates the same way CreateRatios builds ratios: one IfcLengthMeasure4 per
    /// argument, so three values make a 3D point.
    /// </summary>
    private static IfcCollection<IfcLengthMeasure4> CreateCoordinates(params double[] values)
    {
        var coordinates = new IfcCollection<IfcLengthMeasure4>(typeof(IfcLengthMeasure4));
        foreach (var value in values)
        {
            coordinates.Add(new IfcLengthMeasure4 { Value = value });
        }

        return coordinates;
    }
}
