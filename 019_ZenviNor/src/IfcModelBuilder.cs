/*
 * Fills an entity collection with a minimal IFC4X3 model, then appends one polyline for each
 * markup set among the given documents. CreateBaseModel assigns fixed labels 1 to 18 to the units,
 * axes, placement, representation context, project, site and building element proxy, to an
 * initially empty shape representation, and to the relations that link them. Render then numbers
 * new entities from 19 and passes the counter by reference, so polylines and their points get
 * consecutive labels. AddPolyline finds the shape representation by its label 15, so the base
 * model must be created first and must keep that label.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcModelBuilder : IPartRenderer
{
    /// <summary>
    /// Documents that are not markup sets are skipped. An empty array leaves only the 18 base
    /// entities.
    /// </summary>
    public void Render(IIfcEntityCollection entities, ICadDocument[] documents)
    {
        CreateBaseModel(entities);
        // 19 is the first label after the 18 set by hand in CreateBaseModel, so new entities do
        // not reuse those labels. Adding a base entity means moving this start value.
        int label = 19;
        foreach (var document in documents)
        {
            switch (document)
            {
                case IMarkupSet markupSet:
                    AddPolyline(entities, markupSet, ref label);
                break;
            }
        }
    }

    /// <summary>
    /// Labels are assigned by hand and later entities point to earlier ones, so each referenced
    /// entity is created before the one that refers to it.
    /// </summary>
    private void CreateBaseModel(IIfcEntityCollection entities)
    {
        var metre = new IfcSIUnit4X3
        {
            EntityLabel = 1,
            Name = IfcSIUnitName4X3.METRE,
            UnitType = IfcUnitEnum4X3.LENGTHUNIT
        };
        entities.AddEntity(metre);
        var squareMetre = new IfcSIUnit4X3
        {
            EntityLabel = 2,
            Name = IfcSIUnitName4X3.SQUARE_METRE,
            UnitType = IfcUnitEnum4X3.AREAUNIT
        };
        entities.AddEntity(squareMetre);
        var radian = new IfcSIUnit4X3
        {
            EntityLabel = 3,
            Name = IfcSIUnitName4X3.RADIAN,
            UnitType = IfcUnitEnum4X3.PLANEANGLEUNIT
        };
        entities.AddEntity(radian);
        var units = new IfcUnitAssignment4X3
        {
            EntityLabel = 4,
        };
        // The unit assignment covers length in metres, area in square metres and plane angle in
        // radians.
        units.Units = new IfcCollection<IfcUnit4X3>(typeof(IfcUnit4X3)) { new IfcUnit4X3{ Value = metre }, new IfcUnit4X3{ Value = squareMetre }, new IfcUnit4X3{ Value = radian } };
        entities.AddEntity(units);
        var xAxis = new IfcDirection4X3
        {
            EntityLabel = 5,
        };
        // (1,0,0) serves as the placement's reference direction, and the z axis below, (0,0,1),
        // serves as its axis.
        xAxis.DirectionRatios = new IfcCollection<IfcReal4X3>(typeof(IfcReal4X3)) { new IfcReal4X3{ Value = 1 }, new IfcReal4X3{ Value = 0 }, new IfcReal4X3{ Value = 0 } };
        entities.AddEntity(xAxis);
        var zAxis = new IfcDirection4X3
        {
            EntityLabel = 6,
        };
        zAxis.DirectionRatios = new IfcCollection<IfcReal4X3>(typeof(IfcReal4X3)) { new IfcReal4X3{ Value = 0 }, new IfcReal4X3{ Value = 0 }, new IfcReal4X3{ Value = 1 } };
        entities.AddEntity(zAxis);
        var origin = new IfcCartesianPoint4X3
        {
            EntityLabel = 7,
        };
        origin.Coordinates = new IfcCollection<IfcLengthMeasure4X3>(typeof(IfcLengthMeasure4X3)) { new IfcLengthMeasure4X3{ Value = 0 }, new IfcLengthMeasure4X3{ Value = 0 }, new IfcLengthMeasure4X3{ Value = 0 } };
        entities.AddEntity(origin);
        var placement = new IfcAxis2Placement3D4X3
        {
            EntityLabel = 8,
        };
        placement.Location = origin;
        placement.Axis = zAxis;
        placement.RefDirection = xAxis;
        entities.AddEntity(placement);
        var trueNorth = new IfcDirection4X3
        {
            EntityLabel = 9,
        };
        // True north is a two-component direction (0,1), pointing along the y axis.
        trueNorth.DirectionRatios = new IfcCollection<IfcReal4X3>(typeof(IfcReal4X3)) { new IfcReal4X3{ Value = 0 }, new IfcReal4X3{ Value = 1 } };
        entities.AddEntity(trueNorth);
        var context = new IfcGeometricRepresentationContext4X3
        {
            EntityLabel = 10,
        };
        // The context type and both labels on the shape representation use the same string id.
        context.ContextType = new IfcLabel4X3 { Value = ResourceStrings2.GetString(-923325973) };
        context.CoordinateSpaceDimension = new IfcDimensionCount4X3 { Value = 3 };
        // A 3D context with a precision of 1E-05, using the placement at the origin as its world
        // coordinate system.
        context.Precision = new IfcReal4X3 { Value = 1E-05 };
        context.WorldCoordinateSystem = new IfcAxis2Placement4X3{ Value = placement };
        context.TrueNorth = trueNorth;
        entities.AddEntity(context);
        var project = new IfcProject4X3
        {
            EntityLabel = 11,
        };
        // Each call makes new GUIDs for the project, site and proxy, formatted by a looked-up
        // format string, so output differs from run to run.
        project.GlobalId = new IfcGloballyUniqueId4X3 { Value = System.Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889)) };
        project.UnitsInContext = units;
        project.RepresentationContexts = new IfcCollection<IfcRepresentationContext4X3>(typeof(IfcRepresentationContext4X3)) { context };
        entities.AddEntity(project);
        var site = new IfcSite4X3
        {
            EntityLabel = 12,
        };
        site.GlobalId = new IfcGloballyUniqueId4X3 { Value = System.Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889)) };
        site.CompositionType = IfcElementCompositionEnum4X3.ELEMENT;
        entities.AddEntity(site);
        var aggregates = new IfcRelAggregates4X3
        {
            EntityLabel = 13,
        };
        // The project aggregates the site, and the containment relation further down places the
        // proxy inside that site.
        aggregates.RelatingObject = project;
        aggregates.RelatedObjects = new IfcCollection<IfcObjectDefinition4X3>(typeof(IfcObjectDefinition4X3)) { site };
        entities.AddEntity(aggregates);
        var localPlacement = new IfcLocalPlacement4X3
        {
            EntityLabel = 14,
        };
        // The local placement reuses the world placement at the origin, so the proxy sits at the
        // origin.
        localPlacement.RelativePlacement = new IfcAxis2Placement4X3 { Value = placement };
        entities.AddEntity(localPlacement);
        var shape = new IfcShapeRepresentation4X3
        {
            EntityLabel = 15,
        };
        shape.ContextOfItems = context;
        shape.RepresentationType = new IfcLabel4X3 { Value = ResourceStrings2.GetString(-923325973) };
        shape.RepresentationIdentifier = new IfcLabel4X3 { Value = ResourceStrings2.GetString(-923325973) };
        // Items starts empty. AddPolyline fills it with one polyline for each markup set.
        shape.Items = new IfcCollection<IfcRepresentationItem4X3>(typeof(IfcRepresentationItem4X3));
        entities.AddEntity(shape);
        var productShape = new IfcProductDefinitionShape4X3
        {
            EntityLabel = 16,
        };
        productShape.Representations = new IfcCollection<IfcRepresentation4X3>(typeof(IfcRepresentation4X3)) { shape };
        entities.AddEntity(productShape);
        var proxy = new IfcBuildingElementProxy4X3
        {
            EntityLabel = 17,
        };
        proxy.GlobalId = new IfcGloballyUniqueId4X3 { Value = System.Guid.NewGuid().ToString(ResourceStrings2.GetString(-923338889)) };
        proxy.ObjectPlacement = localPlacement;
        proxy.Representation = productShape;
        entities.AddEntity(proxy);
        var containment = new IfcRelContainedInSpatialStructure4X3
        {
            EntityLabel = 18,
        };
        containment.RelatingStructure = site;
        containment.RelatedElements = new IfcCollection<IfcProduct4X3>(typeof(IfcProduct4X3)) { proxy };
        entities.AddEntity(containment);
    }

    /// <summary>
    /// The polyline takes the current label, then each point takes the next label in input order.
    /// For example, with label 19 and three points, the polyline gets 19, the points get 20 to 22,
    /// and the label is left at 23 for the next set.
    /// </summary>
    private void AddPolyline(IIfcEntityCollection entities, IMarkupSet markupSet, ref int label)
    {
        Vector3D2[] points = markupSet.GetEntries();
        var polyline = new IfcPolyline4X3
        {
            EntityLabel = label,
        };
        polyline.Points = new IfcCollection<IfcCartesianPoint4X3>(typeof(IfcCartesianPoint4X3));
        entities.AddEntity(polyline);
        label++;
        // Label 15 is the shape representation made in CreateBaseModel. The polyline is added to
        // its items, so it belongs to the proxy's product shape.
        entities.TryGetEntity(15, out var shape);
        ((IfcShapeRepresentation4X3)shape).Items.Add(polyline);
        // An empty entry array yields a polyline with no points, and the label advances by one
        // only.
        foreach (var point in points)
        {
            var cartesianPoint = new IfcCartesianPoint4X3
            {
                EntityLabel = label,
            };
            // Each point's x, y and z are copied into a three-coordinate IFC point.
            cartesianPoint.Coordinates = new IfcCollection<IfcLengthMeasure4X3>(typeof(IfcLengthMeasure4X3)) { new IfcLengthMeasure4X3{ Value = point.GetX() }, new IfcLengthMeasure4X3{ Value = point.GetY() }, new IfcLengthMeasure4X3{ Value = point.GetZ() } };
            entities.AddEntity(cartesianPoint);
            polyline.Points.Add(cartesianPoint);
            label++;
        }
    }
}
