using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCsgSolid
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCsgSolid : IfcSolidModel, ICsgSolid, ISolidModel, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
    {
        IIfcSelect ICsgSolid.GetTreeRootExpression() { return TreeRootExpression; }

        /// <summary>Retrieves Attribute TreeRootExpression, type = IfcCsgSelect</summary>
        [IfcAttribute] 
        public IfcCsgSelect TreeRootExpression
        {
            get;
            set;
        }
    }
}
