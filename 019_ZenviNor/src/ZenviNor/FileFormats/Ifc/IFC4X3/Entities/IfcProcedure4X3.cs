using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcProcedure
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProcedure4X3 : IfcProcess4X3
    {
        IfcProcedureTypeEnum4X3? predefinedType;

        /// <summary>
        /// IFC Attribute: PredefinedType.
        /// </summary>
        [EntityAttribute]
        public IfcProcedureTypeEnum4X3? PredefinedType { get => this.predefinedType; set => this.predefinedType = value; }
    }
}
