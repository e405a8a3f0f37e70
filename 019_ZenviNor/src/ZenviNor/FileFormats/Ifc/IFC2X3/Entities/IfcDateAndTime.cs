using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcDateAndTime
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDateAndTime : IfcEntityBase
    {
        /// <summary>Retrieves Attribute DateComponent, type = IfcCalendarDate</summary>
        [IfcAttribute] 
        public IfcCalendarDate DateComponent
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute TimeComponent, type = IfcLocalTime</summary>
        [IfcAttribute] 
        public IfcLocalTime TimeComponent
        {
            get;
            set;
        }
    }
}
