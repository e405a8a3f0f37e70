using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    #region Entities
    /// <summary>
    /// Interpretation: The straight line is a curve, whose first derivative is constant on its domain.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLine4 : IfcCurve4, IGeometricEntity, ICurve, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Start point of the line.
        /// </summary>
        private IfcCartesianPoint4 pnt;
        /// <summary>
        /// Start point of the line.
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint4 Pnt
        {
            get
            {
                return this.pnt;
            }
            set
            {
                this.pnt = value;
            }
        }
        /// <summary>
        /// Direction of the line.
        /// </summary>
        private IfcVector4 dir;
        /// <summary>
        /// Direction of the line.
        /// </summary>
        [EntityAttribute]
        public IfcVector4 Dir
        {
            get
            {
                return this.dir;
            }
            set
            {
                this.dir = value;
            }
        }
    }
    /// <summary>
    /// Definition from IAI: This local placement defines a local placement through a relative placement.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLocalPlacement4 : IfcObjectPlacement4, IIfcReference, IPlacementHolder, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Placement relative to which the local placement is defined. If the relative placement is not given, then the local placement is defined relative to the world coordinate system.
        /// </summary>
        private IfcObjectPlacement4 placementRelTo;
        /// <summary>
        /// Placement relative to which the local placement is defined. If the relative placement is not given, then the local placement is defined relative to the world coordinate system.
        /// </summary>
        [EntityAttribute]
        public IfcObjectPlacement4 PlacementRelTo
        {
            get
            {
                return this.placementRelTo;
            }
            set
            {
                this.placementRelTo = value;
            }
        }
        /// <summary>
        /// Placement relative to which the local placement is defined. If the relative placement is not given, then the local placement is defined relative to the world coordinate system.
        /// </summary>
        IPlacementHolder IIfcReference.GetReference()
        {
            return this.PlacementRelTo;
        }
        /// <summary>
        /// The relative placement of the local placement.
        /// </summary>
        IIfcSelect IIfcReference.GetSelectValue()
        {
            return this.RelativePlacement;
        }
        /// <summary>
        /// Definition from IAI: A 3D Cartesian coordinate system, attached to an object placement. The axis2 placement defines how the spatial structure element is related to its placement coordinate system. The used coordinate system may be any. It is recommended that the typed placements are used (IfcAxis2Placement2D, 3d) whenever applicable.
        /// </summary>
        private IfcAxis2Placement4 relativePlacement;
        /// <summary>
        /// Definition from IAI: A 3D Cartesian coordinate system, attached to an object placement. The axis2 placement defines how the spatial structure element is related to its placement coordinate system. The used coordinate system may be any. It is recommended that the typed placements are used (IfcAxis2Placement2D, 3d) whenever applicable.
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement4 RelativePlacement
        {
            get
            {
                return this.relativePlacement;
            }
            set
            {
                this.relativePlacement = value;
            }
        }
    }
    /// <summary>
    /// Interpretation: A manifold solid boundary representation is a complete closed 3D shape. It consists of a faceted description in which all faces are connected to one or more closed shells without boundary.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcManifoldSolidBrep4 : IfcSolidModel4, IGeometryEntity2, IGeometricItem2, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcClosedShell4 outer;
        /// <summary>
        /// Outer boundary shell of closed volume.
        /// </summary>
        [EntityAttribute]
        public IfcClosedShell4 Outer
        {
            get
            {
                return this.outer;
            }
            set
            {
                this.outer = value;
            }
        }
        /// <summary>
        /// Outer boundary shell of closed volume.
        /// </summary>
        ClosedShellItem IGeometryEntity2.GetOuterShell()
        {
            return this.Outer;
        }
    }
    /// <summary>
    /// Definition from IAI: Defines a mathematical mapping from one CRS to a target CRS. This mapping is established using translations, rotations and scalings. The objective is to enhance the understanding of widely used cartesian translational and rotational parameters by illustrating how they are mathematically interpreted.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcMapConversion4 : IfcCoordinateOperation4
    {
        /// <summary>
        /// Eastwards offset (x-axis of both systems). Use unit as assigned to map target CRS.
        /// </summary>
        private IfcLengthMeasure4 eastings;
        /// <summary>
        /// Eastwards offset (x-axis of both systems). Use unit as assigned to map target CRS.
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure4 Eastings
        {
            get
            {
                return this.eastings;
            }
            set
            {
                this.eastings = value;
            }
        }
        /// <summary>
        /// Northwards offset (y-axis of both systems). Use unit as assigned to map target CRS.
        /// </summary>
        private IfcLengthMeasure4 northings;
        /// <summary>
        /// Northwards offset (y-axis of both systems). Use unit as assigned to map target CRS.
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure4 Northings
        {
            get
            {
                return this.northings;
            }
            set
            {
                this.northings = value;
            }
        }
        /// <summary>
        /// Vertical offset (z-axis of both systems). Use unit as assigned to target CRS.
        /// </summary>
        private IfcLengthMeasure4 orthogonalHeight;
        /// <summary>
        /// Vertical offset (z-axis of both systems). Use unit as assigned to target CRS.
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure4 OrthogonalHeight
        {
            get
            {
                return this.orthogonalHeight;
            }
            set
            {
                this.orthogonalHeight = value;
            }
        }
        /// <summary>
        /// Abscissa of the direction of the local x-axis in the map target CRS.
        /// </summary>
        private IfcReal4 xAxisAbscissa;
        /// <summary>
        /// Abscissa of the direction of the local x-axis in the map target CRS.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 XAxisAbscissa
        {
            get
            {
                return this.xAxisAbscissa;
            }
            set
            {
                this.xAxisAbscissa = value;
            }
        }
        /// <summary>
        /// Ordinate of the direction of the local x-axis in the map target CRS.
        /// </summary>
        private IfcReal4 xAxisOrdinate;
        /// <summary>
        /// Ordinate of the direction of the local x-axis in the map target CRS.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 XAxisOrdinate
        {
            get
            {
                return this.xAxisOrdinate;
            }
            set
            {
                this.xAxisOrdinate = value;
            }
        }
        /// <summary>
        /// Scale factor for the x, y and z axes.
        /// </summary>
        private IfcReal4 scale;
        /// <summary>
        /// Scale factor for the x, y and z axes.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 Scale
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
    /// <summary>
    /// Definition from IAI: An IfcMappedItem maps a representation map, through a cartesian transformation operator to place a representation item. It is used to provide the ability to reuse symbolic representation parts or even whole representations for a number of mapped instances.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcMappedItem4 : IfcRepresentationItem4, IIfcProduct, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        /// <summary>
        /// Representation map to be mapped into as a reference to the set of representation items being mapped.
        /// </summary>
        private IfcRepresentationMap4 mappingSource;
        /// <summary>
        /// Representation map to be mapped into as a reference to the set of representation items being mapped.
        /// </summary>
        [EntityAttribute]
        public IfcRepresentationMap4 MappingSource
        {
            get
            {
                return this.mappingSource;
            }
            set
            {
                this.mappingSource = value;
            }
        }
        /// <summary>
        /// Cartesian transformation operator that contains the target information for the mapped representation items, e.g. position and orientation, specifically the values given for the scale and scale 2 attributes.
        /// </summary>
        private IfcCartesianTransformationOperator4 mappingTarget;
        /// <summary>
        /// Cartesian transformation operator that contains the target information for the mapped representation items, e.g. position and orientation, specifically the values given for the scale and scale 2 attributes.
        /// </summary>
        [EntityAttribute]
        public IfcCartesianTransformationOperator4 MappingTarget
        {
            get
            {
                return this.mappingTarget;
            }
            set
            {
                this.mappingTarget = value;
            }
        }
        /// <summary>
        /// Cartesian transformation operator that contains the target information for the mapped representation items, e.g. position and orientation, specifically the values given for the scale and scale 2 attributes.
        /// </summary>
        IIfcDimensionalEntity IIfcProduct.GetMappingTarget()
        {
            return this.MappingTarget;
        }
        /// <summary>
        /// Representation map to be mapped into as a reference to the set of representation items being mapped.
        /// </summary>
        IIfcPlacementHolder IIfcProduct.GetMappingSource()
        {
            return this.MappingSource;
        }
    }
    #endregion Entities
}
