using System;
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
    /// The <a id="effective_link_608" href="HTML/IfcBurnerType.htm">IfcBurnerType</a> defines a <a id="effective_link_609" href="HTML/IfcTypeObject.htm">IfcTypeObject</a> for a <a id="effective_link_610" href="HTML/IfcEnergyConversionDevice.htm">IfcEnergyConversionDevice</a> that converts <a id="effective_link_611" href="HTML/IfcSolidObjectComponent.htm">IfcSolidObjectComponent</a> into thermal energy. It is a partial definition, applicable only to type definitions of elements with known <a id="effective_link_612" href="HTML/IfcRelDefinesByType.htm">IfcRelDefinesByType</a> relationship (reused).
    /// </summary>
    /// <definition_notes>IFC4 CHANGE New
    ///<br/><br/>IFC4 Change Log Corrected entity name from IfcBoilerType to IfcBurnerType.
    ///<br/><br/>IFC4 Addendum 2 Corrected namespace of PredefinedType to IfcBurnerTypeEnum.
    ///</definition_notes>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBurnerType : IfcEnergyConversionDeviceType
    {
        private System.Nullable<IfcBurnerTypeEnum>  predefinedType  ;
        /// <summary>
        /// Identifies the predefined types of a burner element type.
        /// </summary>
        [zkb]
        public System.Nullable<IfcBurnerTypeEnum>  PredefinedType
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
}
