using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Definition from IFC4.3.0.0: A tiling pattern and one or more tile positioning symbol definitions are defined. The styling and the use of symbols might also be specified.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFillAreaStyleTiles4 : IfcGeometricRepresentationItem4
    {
        internal IfcCollection<IfcVector4> tilingPattern;

        internal IfcCollection<IfcStyledItem4> tiles;

        internal Types.IfcPositiveRatioMeasure4 tilingScale;

        /// <summary>
        /// Axis pattern for the fill area style tiles, defined by a collection of 2-dimensional vectors.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcVector4))]
        public IfcCollection<IfcVector4> TilingPattern
        {
            get => this.tilingPattern;
            set => this.tilingPattern = value;
        }

        /// <summary>
        /// List of predefined symbols to be used in for the fill area style tiles, that consist of a symbol definition and a styling. These symbols are repeated along the axis pattern.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcStyledItem4))]
        public IfcCollection<IfcStyledItem4> Tiles
        {
            get => this.tiles;
            set => this.tiles = value;
        }

        /// <summary>
        /// The repetition tiling scale.
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveRatioMeasure4 TilingScale
        {
            get => this.tilingScale;
            set => this.tilingScale = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A flow filter is a device which is inserted in a distribution system onto a flow segment for the protection of a flow machine, pipe or other flow equipment. It is intended to arrest the passage of dirt possibly generated within the piping system itself.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFilter4 : IfcFlowTreatmentDevice4
    {
        internal Types.IfcFilterTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types of a filter element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFilterTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The occurrence and commonly shared information for flow filters.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFilterType4 : IfcFlowTreatmentDeviceType4
    {
        internal Types.IfcFilterTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types for a filter element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFilterTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A fire suppression terminal is a device which discharges a fire suppressing agent such as water, foam or gas. Examples are a spray head for sprinkler systems, a hose rack, a fire extinguisher.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFireSuppressionTerminal4 : IfcFlowTerminal4
    {
        internal Types.IfcFireSuppressionTerminalTypeEnum4? predefinedType;

        ///<inheritdoc/>
        [EntityAttribute]
        public Types.IfcFireSuppressionTerminalTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A fire suppression terminal is a device which discharges a fire suppressing agent such as water, foam or gas. Examples are a spray head for sprinkler systems, a hose rack, a fire extinguisher.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFireSuppressionTerminalType4 : IfcFlowTerminalType4
    {
        internal Types.IfcFireSuppressionTerminalTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types for a fire suppression terminal type element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFireSuppressionTerminalTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A swept area solid whose profile is swept along a directrix, with reference to a fixed direction to determine the orientation of the profile plane.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFixedReferenceSweptAreaSolid4 : IfcSweptAreaSolid4
    {
        internal IfcCurve4 directrix;

        internal Types.IfcParameterValue4 startParam;

        internal Types.IfcParameterValue4 endParam;

        internal IfcDirection4 fixedReference;

        /// <summary>
        /// The curve along which the cross section shall be swept.
        /// </summary>
        [EntityAttribute]
        public IfcCurve4 Directrix
        {
            get => this.directrix;
            set => this.directrix = value;
        }

        /// <summary>
        /// The start parameter defines a position on the curve to start the solid sweeping. If the start parameter is greater than the end parameter, the sweeping is proceeded with decreasing parameter direction. If Start param equals End param, the sweeping is omitted and an empty boundary solid is returned, that may be used for Boolean operations.
        /// </summary>
        [EntityAttribute]
        public Types.IfcParameterValue4 StartParam
        {
            get => this.startParam;
            set => this.startParam = value;
        }

        /// <summary>
        /// The end parameter defines a position on the curve to end the solid sweeping. If the end parameter is less than the start parameter, the sweeping is proceeded with decreasing parameter direction. If End param equals Start param, the sweeping is omitted and an empty boundary solid is returned, that may be used for Boolean operations.
        /// </summary>
        [EntityAttribute]
        public Types.IfcParameterValue4 EndParam
        {
            get => this.endParam;
            set => this.endParam = value;
        }

        /// <summary>
        /// The fixed reference defines the in-plane direction for the placement of the cross section; the fixed reference cross product Directrix.Derivative must not be zero (not parallel or antiparallel) for any point on the directrix/ profile configuration.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 FixedReference
        {
            get => this.fixedReference;
            set => this.fixedReference = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The IfcFlowInstrument describes the capability for sensing, remote sensing or control of a distribution system.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFlowInstrument4 : IfcDistributionControlElement4
    {
        internal Types.IfcFlowInstrumentTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types of flow instrument from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFlowInstrumentTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The IfcFlowInstrumentType defines a type of IfcFlowInstrument that are shared by all occurrences associated with it. This includes the value for the PredefinedType attribute, if provided.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFlowInstrumentType4 : IfcDistributionControlElementType4
    {
        internal Types.IfcFlowInstrumentTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types of a flow instrument element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFlowInstrumentTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A flow meter is a device which indicates the quantity of a material flowing through a flow segment of a distribution system over time.  It is usually provided with non-resettable mechanisms such as totalizers of flow, to provide direct indication of total quantity of flow over time.  Alternatively, it may provide electric and pneumatic pulse outputs representing the amount of flow over a period of time.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFlowMeter4 : IfcFlowController4
    {
        internal Types.IfcFlowMeterTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types of flow meter from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFlowMeterTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The occurrence and commonly shared information for flow meter.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFlowMeterType4 : IfcFlowControllerType4
    {
        internal Types.IfcFlowMeterTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types for flow meter element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFlowMeterTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A footing is a shallow foundation element that transmits building loads directly to the underlying soil, located below grade. Strip footings are continuous footings supporting walls and may be combined into a grid. Pad footings support columns or sedimental piles. Raft footings are large slabs supporting walls and columns covering the entire building area.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFooting4 : IfcBuildingElement4
    {
        internal Types.IfcFootingTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types of a footing element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFootingTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The IfcFootingType defines a type of footing element that is commonly shared by all footing occurrences that are associated with it. This includes the value for the PredefinedType attribute, if provided.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFootingType4 : IfcBuildingElementType4
    {
        internal Types.IfcFootingTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types for a footing element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFootingTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A furnishing element is an element typically situated upon a surface such as a floor, wall or ceiling and movable within the building usually by hand. It can be used for functional, decorative or ornamental purposes.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFurniture4 : IfcFurnishingElement4
    {
        internal Types.IfcFurnitureTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types of a furniture element from which the type required may be selected, or otherwise, is USERDEFINED.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFurnitureTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: A furnishing element element type defines a type of furnishing element that are common for all occurrences. It may define a library type for a library or off-the-shelf element. This includes the value for the PredefinedType attribute, if provided.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcFurnitureType4 : IfcFurnishingElementType4
    {
        internal Types.IfcAssemblyPlaceEnum4? assemblyPlace;

        internal Types.IfcFurnitureTypeEnum4? predefinedType;

        /// <summary>
        /// Informs whether the element is normally assembled on site or at the factory.
        /// </summary>
        [EntityAttribute]
        public Types.IfcAssemblyPlaceEnum4? AssemblyPlace
        {
            get => this.assemblyPlace;
            set => this.assemblyPlace = value;
        }

        /// <summary>
        /// Identifies the predefined types of furniture from which the type required may be selected, or otherwise, is USERDEFINED.
        /// </summary>
        [EntityAttribute]
        public Types.IfcFurnitureTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The IfcGeographicElement resource entity is used for geographic elements, i.e. fairly large objects of stationary nature on the surface of earth, that might be included in the terrain definition.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcGeographicElement4 : IfcElement4
    {
        internal Types.IfcGeographicElementTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types for a geographic element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcGeographicElementTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The IfcGeographicElementType defines a type of geographic element that is commonly shared in a project by all occurrences of that type.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcGeographicElementType4 : IfcElementType4
    {
        internal Types.IfcGeographicElementTypeEnum4? predefinedType;

        /// <summary>
        /// Identifies the predefined types for a geographic element from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public Types.IfcGeographicElementTypeEnum4? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: An IfcGeometricRepresentationContext establishes the geometric representation context of geometric representation items, such as shape, geometric constraints, identification and placement. A geometric representation context defines the dimension count and the precision at which the geometric representation items are defined, the world coordinate system for all representation items defined within such context, the true north and an optional coordinate system transformation which is applied for the visualization of any geometric representation in a product definition representation .
    /// </summary>
    /// <remarks>
    /// NOTE  The IfcGeometricRepresentationSubContext is a special case of the IfcGeometricRepresentationContext.
    /// </remarks>
    /// <example>
    /// <para>The following example shows the representation context of the building, referring to a three dimensional space, with a precision of 0.001, and with an axis orientation, being defined in WCS.</para>
    /// <code>
    /// #15=IFCGEOMETRICREPRESENTATIONCONTEXT('3D','Buildingmodel',3,$,$,$); #1111=IFCGEOMETRICREPRESENTATIONSUBCONTEXT('FOOTPRINT_VIEW','FootprintView',*,*,*,*,#15,$,.MODEL_VIEW.,$); #2222=IFCGEOMETRICREPRESENTATIONSUBCONTEXT('Annotation','Annotationplane',*,*,*,*,#15,$,.PLAN_VIEW.,$);
    /// </code>
    /// </example>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcGeometricRepresentationContext4 : IfcRepresentationContext4
    {
        internal Types.IfcDimensionCount4 coordinateSpaceDimension;

        internal Types.IfcReal4 precision;

        internal Types.IfcAxis2Placement4 worldCoordinateSystem;

        internal IfcDirection4 trueNorth;

        /// <summary>
        /// The dimensionality of the geometric space within which the geometric representation items are placed. This can be either two, or three. Normally, a 3 dimensional geometric space is assumed.
        /// </summary>
        [EntityAttribute]
        public Types.IfcDimensionCount4 CoordinateSpaceDimension
        {
            get => this.coordinateSpaceDimension;
            set => this.coordinateSpaceDimension = value;
        }

        /// <summary>
        /// The precision of the geometric space, within which the geometric representation items are placed. Thereby, the precision is given in the unit of the WORLD coordinate system. Normally, a precision of 0.00001 (10e-5) shall be used.
        /// </summary>
        [EntityAttribute]
        public Types.IfcReal4 Precision
        {
            get => this.precision;
            set => this.precision = value;
        }

        /// <summary>
        /// The axis placements that define the world coordinate system for all representation items within this context. In case of a 2D geometric space, a 2D axis placement has to be given.
        /// </summary>
        [EntityAttribute]
        public Types.IfcAxis2Placement4 WorldCoordinateSystem
        {
            get => this.worldCoordinateSystem;
            set => this.worldCoordinateSystem = value;
        }

        /// <summary>
        /// The direction that shall be used to determine which direction should be taken as north in 3D views. It does not have an impact on 2D representations (referenced as either Plan or Elevation) or annotations (referenced as NotDefined). Only applicable to 3D.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 TrueNorth
        {
            get => this.trueNorth;
            set => this.trueNorth = value;
        }

        bool HasParentContext(IfcGeometricRepresentationSubContext4 context)
        {
            return context.ParentContext?.Equals(this) == true;
        }

        bool HasSourceCRS(IfcCoordinateOperation4 context)
        {
            return context.SourceCRS?.Equals(this) == true;
        }
    }

    /// <summary>
    /// Definition from IFC4.3.0.0: The geometric representation sub context allows to define the representation by a scaled view, which represents for example a view map. The geometric representation sub context can not only point to a different volume of the building but also use a different abstraction for the same volume.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcGeometricRepresentationSubContext4 : IfcGeometricRepresentationContext4
    {
        internal IfcGeometricRepresentationContext4 parentContext;

        internal Types.IfcPositiveRatioMeasure4 targetScale;

        internal Types.IfcGeometricProjectionEnum4? targetView;

        internal Types.IfcLabel4 userDefinedTargetView;

        /// <summary>
        /// The geometric representation context, which this sub context is based upon - in the sense of having scaled and cropped it.
        /// </summary>
        [EntityAttribute]
        public IfcGeometricRepresentationContext4 ParentContext
        {
            get => this.parentContext;
            set => this.parentContext = value;
        }

        /// <summary>
        /// The target scale of the view for which this geometric representation sub context applies.
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveRatioMeasure4 TargetScale
        {
            get => this.targetScale;
            set => this.targetScale = value;
        }

        /// <summary>
        /// The target view, which defines the view from which the detail information are derived for the geometric representation context.
        /// </summary>
        [EntityAttribute]
        public Types.IfcGeometricProjectionEnum4? TargetView
        {
            get => this.targetView;
            set => this.targetView = value;
        }

        /// <summary>
        /// The user defined view definition, which defines the view from which the detail information are derived for the geometric representation context, if the TargetView is set to .USERDEFINED. may be omitted, if another target view is provided.
        /// </summary>
        [EntityAttribute]
        public Types.IfcLabel4 UserDefinedTargetView
        {
            get => this.userDefinedTargetView;
            set => this.userDefinedTargetView = value;
        }
    }
}
