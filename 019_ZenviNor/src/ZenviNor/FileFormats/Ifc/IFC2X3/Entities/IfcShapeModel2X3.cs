using System;
using System.Linq;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// ENTITY IfcShapeModel
    ///  SUPERTYPE OF(ONEOF(
    ///      IfcShapeRepresentation
    ///      , IfcTopologyRepresentation)); 
    /// 
    /// A representation that defines the shape of a product in the terms of geometry, its topological representation, or it's representation using annotation.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcShapeModel2X3 : IfcRepresentation2X3
    {
        /// <summary>
        /// Operational method for IsDefinedBy. The method tests whether this IfcShapeModel is defined by IfcShapeAspect.
        /// </summary>
        private bool IsDefinedByAspect(IfcShapeAspect2X3 a) {
        if ((object)a.ShapeRepresentations != null) {
        return a.ShapeRepresentations.Contains(this);
        }
        return false;
        }
    }
}
