using System;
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
    /// He <a id="effective_link_718" href="HTML/IfcCableCarrierFitting.htm">IfcCableCarrierFitting</a> is the part which is used to fix runs of cable carrier segments together or to direct them in changes to direction, level or size, along a cable route.<br/>
    /// </summary>
    /// <definition_notes>HISTORY New entity in IFC 4.<br/>
    /// <br/>
    /// HISTORY No revision<br/>
    /// Deprecated: none<br/>
    /// Deprecation Notice: none<br/>
    /// Change Log: 2016, Dec, Addendum 2: definition override removed<br/>
    /// Revision Number: None<br/>
    ///  Revised Date: 2016-12-09 (yyyy-mm-dd)<br/>
    ///  <br/>
    ///  Revolent #9208
    ///  </definition_notes>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCableCarrierFitting : IfcFlowFitting
    {
        private System.Nullable<IfcCableCarrierFittingTypeEnum>  predefinedType  ;
        /// <summary>
        /// PredefinedType: This property will hold a value of IfcCableCarrierFittingTypeEnum that identifies the predefined type of the cable carrier fitting.<br/>
        /// Change Log: Revision Number 1, Revision Date: 2008-02-13, Explanation: Re-engineered using formal attribute and type. So far it has been a <a id="effective_link_721" href="HTML/IfcText.htm">IfcText</a>."
        /// </summary>
        [zkb]
        public System.Nullable<IfcCableCarrierFittingTypeEnum>  PredefinedType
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
