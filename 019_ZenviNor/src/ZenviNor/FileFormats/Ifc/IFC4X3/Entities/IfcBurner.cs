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
    ///  A heat <a id="effective_link_606" href="HTML/IfcEnergyConversionDevice.htm">IfcEnergyConversionDevice</a> that converts <a id="effective_link_607" href="HTML/IfcSolidObjectComponent.htm">IfcSolidObjectComponent</a> into thermal energy.
    /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBurner : IfcEnergyConversionDevice
    {
        private System.Nullable<IfcBurnerTypeEnum>  predefinedType  ;
        /// <summary>
        /// Identifies the predefined types of a burner element from which the type required may be set.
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
