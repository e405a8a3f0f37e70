using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.System.Collections.Generic;

using ZenviNor.System.Runtime.Serialization;
using ZenviNor.System.Runtime.CompilerServices;
using ZenviNor.System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Derived;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// The <a id="effective_link_1209" href="HTML/IfcCartesianTransformationOperator.htm">IfcCartesianTransformationOperator</a> defines a mapping from a Cartesian space into another Cartesian space. It comprises two Cartesian transformation operators, i.e. the <a id="effective_link_1210" href="HTML/IfcCartesianTransformationOperator2D.htm">IfcCartesianTransformationOperator2D</a> and the <a id="effective_link_1211" href="HTML/IfcCartesianTransformationOperator3D.htm">IfcCartesianTransformationOperator3D</a>. It is an abstract type and cannot be instantiated by itself.
    /// </summary>
    /// <definition_notes>HISTORY New entity in IFC2x2</definition_notes>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem, wgv, bzb, uui, IIfcEntity, IDrawingEntity
    {
        aqj wgv.__n435b3be706dce19cc0eea5a0()
        {
            return this.Axis1;
        }
        aqj wgv.__n0d7e72dec9e1377f65923a80()
        {
            return this.Axis2;
        }
        wbz wgv.__ncab9ea277ec51fe80792cb27()
        {
            return this.LocalOrigin;
        }
        double wgv.Scale { get { return this.Scale == null ? 1.0 : this.Scale.Value; } }
        private IfcDirection  axis1  ;
        private IfcDirection  axis2  ;
        private IfcCartesianPoint  localOrigin  ;
        private IfcReal  scale  ;
        /// <summary>
        /// The direction in which X axis of local Cartesian system is to point.
        /// </summary>
        [zkb]
        public IfcDirection  Axis1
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
        /// <summary>
        /// The direction in which Y axis of local Cartesian system is to point.
        /// </summary>
        [zkb]
        public IfcDirection  Axis2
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
        /// <summary>
        /// The origin, or translation vector, of the local Cartesian system.
        /// </summary>
        [zkb]
        public IfcCartesianPoint  LocalOrigin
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
        /// <summary>
        /// If it exists, the scaling factor.
        /// </summary>
        [zkb]
        public IfcReal  Scale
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
}
