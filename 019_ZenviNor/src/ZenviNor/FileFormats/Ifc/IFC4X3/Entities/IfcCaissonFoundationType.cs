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
    /// THe type object <a id="effective_link_754" href="HTML/IfcCaissonFoundationType.htm">IfcCaissonFoundationType</a> defines caisson foundations that are available from the suppliers. A caisson foundation is defined as a rectangular or circular enclosed housing around a piled foundation (hence the name), that has been poured/cast on site or that has been bought as a finished product.
    /// </summary>
    /// <definition_notes>IFC4 CHANGE Adjusted from DeepFoundation to new type CaissonFoundation.
    ///<br/><br/>IFC4 CHANGE ENUM PredefinedType added.
    ///<br/><br/>IFC4 Addendum 1: This is basically an IfcBuildingElementType element with a restricted set of predefined types.<br/>Revision: 0<br/>Last Date: 2012-10-19<br/>With inheritance from IfcBuildingElementType this implies to define a property set for each predefined type, therefore no further specification needed.
    /// </definition_notes>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCaissonFoundationType : IfcDeepFoundationType
    {
        private System.Nullable<IfcCaissonFoundationTypeEnum>  predefinedType  ;
        /// <summary>
        /// Predefined generic types for a caisson foundation type that are specified in an enumeration. There may be a property set given specifically for the predefined types.<p id="definition_notes">IFC 4 CHANGE ENUM PredefinedType added.</p>
        /// </summary>
        [zkb]
        public System.Nullable<IfcCaissonFoundationTypeEnum>  PredefinedType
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
