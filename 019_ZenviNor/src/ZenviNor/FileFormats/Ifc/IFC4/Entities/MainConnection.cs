/*
 * Defines IFC4 entity classes as plain objects, each holding one or more attribute values behind
 * get/set properties that are marked with EntityAttribute. Most classes only add a nullable
 * PredefinedType enum, or a single measure, to a base class. The classes with more code also
 * implement geometry interfaces explicitly, handing out their own properties: a point exposes its
 * coordinates as doubles, a transformation operator exposes its axes, origin and scale, and
 * circles and circle profiles expose their radius. None of the properties check or copy what they
 * are given, so any consistency between attributes is left to whoever fills or reads the objects.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities; 

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCableCarrierSegmentType4 : IfcFlowSegmentType4
{
    /// <summary>
    /// Nullable so that "no predefined type given" stays separate from every enum member, including
    /// whichever member has the underlying value zero.
    /// </summary>
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableCarrierSegmentTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableCarrierSegmentTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCableFitting4 : IfcFlowFitting4
{
    /// <summary>
    /// The fitting occurrence below and IfcCableFittingType4 use the same enum, so a value can be
    /// copied directly between an occurrence and its type object.
    /// </summary>
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableFittingTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableFittingTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCableFittingType4 : IfcFlowFittingType4
{
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableFittingTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableFittingTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCableSegment4 : IfcFlowSegment4
{
    /// <summary>
    /// Same pattern as the fittings: the segment occurrence and IfcCableSegmentType4 share
    /// IfcCableSegmentTypeEnum4, and null means the attribute was not set.
    /// </summary>
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableSegmentTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableSegmentTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCableSegmentType4 : IfcFlowSegmentType4
{
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableSegmentTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCableSegmentTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCartesianPoint4 : IfcPoint4
    , IValueSeries, IPointLike, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Holds the point's coordinates as length measures. Nothing here limits how many there are, so
    /// a 2D or 3D point differs only by the number of entries.
    /// </summary>
    private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4> coordinates;
    /// <summary>
    /// Serves the IValueSeries view by projecting each IfcLengthMeasure4 to its Value through
    /// Select. It goes through the Coordinates property rather than the field, so the collection
    /// has to be assigned before this is called. For example, coordinates 1.0, 2.5 and 0.0 come
    /// back as the doubles 1.0, 2.5 and 0.0, in the same order.
    /// </summary>
    IfcCollection<double> IValueSeries.GetValues()
    {
        return this.Coordinates.Select<double>(measure =>
        {
            return measure.Value;
        });
    }
    [EntityAttribute]
    [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4))]
    public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4> Coordinates
    {
        get
        {
            return this.coordinates;
        }
        set
        {
            this.coordinates = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCartesianPointList2D4 : IfcCartesianPointList4
{
    /// <summary>
    /// Same two-level collection type as IfcCartesianPointList3D4. The class alone marks the list
    /// as 2D, because the type does not check how many values each inner entry holds.
    /// </summary>
    private IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4> coordList;
    [EntityAttribute]
    [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4))]
    public IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4> CoordList
    {
        get
        {
            return this.coordList;
        }
        set
        {
            this.coordList = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCartesianPointList3D4 : IfcCartesianPointList4
{
    /// <summary>
    /// Identical in shape to the 2D list. Code that needs three values per point has to rely on
    /// this class, not on the collection type.
    /// </summary>
    private IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4> coordList;
    [EntityAttribute]
    [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4))]
    public IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4> CoordList
    {
        get
        {
            return this.coordList;
        }
        set
        {
            this.coordList = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCartesianTransformationOperator2DnonUniform4 : IfcCartesianTransformationOperator2D4
{
    /// <summary>
    /// Second scale factor for the 2D non-uniform operator. GetMagnitude in the base operator reads
    /// only Scale, so this value never affects the magnitude reported through
    /// IIfcDimensionalEntity.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 scale2;
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 Scale2
    {
        get
        {
            return this.scale2;
        }
        set
        {
            this.scale2 = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCartesianTransformationOperator3D4 : IfcCartesianTransformationOperator4
    , IIfcRelation, IIfcDimensionalEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Third axis, which only the 3D operator has. The base class holds Axis1 and Axis2.
    /// </summary>
    private IfcDirection4 axis3;
    /// <summary>
    /// Answers the IIfcRelation query with Axis3, returning the IfcDirection4 as an IIfcDoubleList.
    /// An unset axis comes back as null.
    /// </summary>
    IIfcDoubleList IIfcRelation.GetRelated2()
    {
        return this.Axis3;
    }
    [EntityAttribute]
    public IfcDirection4 Axis3
    {
        get
        {
            return this.axis3;
        }
        set
        {
            this.axis3 = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCartesianTransformationOperator3DnonUniform4 : IfcCartesianTransformationOperator3D4
{
    /// <summary>
    /// Scale2 and Scale3 sit beside the inherited Scale. Only Scale feeds GetMagnitude, so an
    /// operator with Scale 2, Scale2 3 and Scale3 4 still reports a magnitude of 2.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 scale2;
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 Scale2
    {
        get
        {
            return this.scale2;
        }
        set
        {
            this.scale2 = value;
        }
    }
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 scale3;
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 Scale3
    {
        get
        {
            return this.scale3;
        }
        set
        {
            this.scale3 = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public abstract class IfcCartesianTransformationOperator4 : IfcGeometricRepresentationItem4
    , IIfcDimensionalEntity, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Axis1 and Axis2 are handed out through the GetSpatialRef and GetPlacementRef interface
    /// methods below, in that pairing.
    /// </summary>
    private IfcDirection4 axis1;
    private IfcDirection4 axis2;
    /// <summary>
    /// Origin of the transformation. GetLocalOrigin returns it as an IValueSeries, so its
    /// coordinates come out through IfcCartesianPoint4's GetValues.
    /// </summary>
    private IfcCartesianPoint4 localOrigin;
    /// <summary>
    /// May be left null. GetMagnitude then treats it as a factor of 1.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 scale;
    /// <summary>
    /// Maps the interface's spatial reference to Axis1, returned unchanged, null included.
    /// </summary>
    IIfcDoubleList IIfcDimensionalEntity.GetSpatialRef()
    {
        return this.Axis1;
    }
    /// <summary>
    /// Maps the interface's placement reference to Axis2, returned unchanged.
    /// </summary>
    IIfcDoubleList IIfcDimensionalEntity.GetPlacementRef()
    {
        return this.Axis2;
    }
    /// <summary>
    /// Gives the origin point as an IValueSeries without converting it. A null LocalOrigin comes
    /// back as null.
    /// </summary>
    IValueSeries IIfcDimensionalEntity.GetLocalOrigin()
    {
        return this.LocalOrigin;
    }
    /// <summary>
    /// The only member here that supplies a default. A missing Scale yields 1.0, so callers that
    /// multiply by the magnitude leave geometry unscaled. A Scale with Value 0.5 yields 0.5.
    /// </summary>
    double IIfcDimensionalEntity.GetMagnitude()
    {
        // Without this check, reading Value from an unset Scale would throw a
        // NullReferenceException.
        if (this.Scale == null)
        {
            return 1d;
        }
        return this.Scale.Value;
    }
    [EntityAttribute]
    public IfcDirection4 Axis1
    {
        get
        {
            return this.axis1;
        }
        set
        {
            this.axis1 = value;
        }
    }
    [EntityAttribute]
    public IfcDirection4 Axis2
    {
        get
        {
            return this.axis2;
        }
        set
        {
            this.axis2 = value;
        }
    }
    [EntityAttribute]
    public IfcCartesianPoint4 LocalOrigin
    {
        get
        {
            return this.localOrigin;
        }
        set
        {
            this.localOrigin = value;
        }
    }
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 Scale
    {
        get
        {
            return this.scale;
        }
        set
        {
            this.scale = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCenterLineProfileDef4 : IfcArbitraryOpenProfileDef4
{
    /// <summary>
    /// Width given to the open centre-line profile inherited from IfcArbitraryOpenProfileDef4. It
    /// is stored as a positive length measure, but no range check is made here.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 thickness;
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Thickness
    {
        get
        {
            return this.thickness;
        }
        set
        {
            this.thickness = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcChiller4 : IfcEnergyConversionDevice4
{
    /// <summary>
    /// The chiller occurrence and IfcChillerType4 share IfcChillerTypeEnum4. Null means no
    /// predefined type was chosen.
    /// </summary>
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChillerTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChillerTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcChillerType4 : IfcEnergyConversionDeviceType4
{
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChillerTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChillerTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcChimney4 : IfcBuildingElement4
{
    /// <summary>
    /// Same pattern for chimneys: one enum shared by the occurrence and IfcChimneyType4, with null
    /// meaning unset.
    /// </summary>
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChimneyTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChimneyTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcChimneyType4 : IfcBuildingElementType4
{
    private global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChimneyTypeEnum4> predefinedType;
    [EntityAttribute]
    public global::System.Nullable<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcChimneyTypeEnum4> PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCircle4 : IfcConic4
    , IMeasurableEntity2, IRangeSpan, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Radius of the circle, returned by GetMeasure through IMeasurableEntity2.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 radius;
    /// <summary>
    /// Reads through two Value levels to reach a double. There is no fallback like the one in
    /// GetMagnitude, so Radius must be assigned before this is called. A radius of 0.3 returns 0.3.
    /// </summary>
    double IMeasurableEntity2.GetMeasure()
    {
        return this.Radius.Value.Value;
    }
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Radius
    {
        get
        {
            return this.radius;
        }
        set
        {
            this.radius = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCircleHollowProfileDef4 : IfcCircleProfileDef4
{
    /// <summary>
    /// Only attribute the hollow profile adds. Radius and GetLength are inherited from
    /// IfcCircleProfileDef4, so for a hollow profile GetLength still reports the outer radius, not
    /// the wall thickness.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 wallThickness;
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 WallThickness
    {
        get
        {
            return this.wallThickness;
        }
        set
        {
            this.wallThickness = value;
        }
    }
}
[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcCircleProfileDef4 : IfcParameterizedProfileDef4
    , IEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Profile radius, shared by IfcCircleHollowProfileDef4 through inheritance.
    /// </summary>
    private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 radius;
    /// <summary>
    /// Returns the radius, not the diameter or circumference. A profile with Radius 0.05 reports a
    /// length of 0.05. It needs Radius to be set, since it reads Value twice with no null check.
    /// </summary>
    double IEntity.GetLength()
    {
        return this.Radius.Value.Value;
    }
    [EntityAttribute]
    public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Radius
    {
        get
        {
            return this.radius;
        }
        set
        {
            this.radius = value;
        }
    }
}
