using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurtainWallType
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurtainWallType : IfcBuildingElementType
    {
        /// <summary>Retrieves Attribute PredefinedType, type = IfcCurtainWallTypeEnum</summary>
        [IfcAttribute] 
        public IfcCurtainWallTypeEnum? PredefinedType
        {
            get;
            set;
        }
    }
}
