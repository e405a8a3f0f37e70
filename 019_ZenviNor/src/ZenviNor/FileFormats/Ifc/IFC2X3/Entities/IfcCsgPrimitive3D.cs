using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCsgPrimitive3D
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem, ICsgPrimitive3D, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        IPlacement3D ICsgPrimitive3D.GetPosition() { return Position; }

        /// <summary>Retrieves Attribute Position, type = IfcAxis2Placement3D</summary>
        [IfcAttribute] 
        public IfcAxis2Placement3D Position
        {
            get;
            set;
        }
    }
}
