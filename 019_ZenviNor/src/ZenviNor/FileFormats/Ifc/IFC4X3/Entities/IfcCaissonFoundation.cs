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
    /// <p>This entity defines a caisson foundation within a rectangular or circular enclosed housing around a piled foundation.</p><p id="definition_notes">IFC4 CHANGE Adjusted from DeepFoundation to new type CaissonFoundation.<br/><br/>HISTORY New entity in IFC2x3.</p>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCaissonFoundation : IfcDeepFoundation
    {
        private System.Nullable<IfcCaissonFoundationTypeEnum>  predefinedType  ;
        /// <summary>
        /// Predefined generic types for a caisson foundation that are specified in an enumeration. There may be a property set given specifically for the predefined types.<p id="definition_notes">IFC4 CHANGE: Renamed from ENUM to PredefinedType with explicit attribute.</p>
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
