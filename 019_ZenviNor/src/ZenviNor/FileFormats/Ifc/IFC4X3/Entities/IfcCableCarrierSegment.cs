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
    /// The <a id="effective_link_726" href="HTML/IfcCableCarrierSegment.htm">IfcCableCarrierSegment</a> defines conduit of channel like structure within which cable run, with axis and section shapes, extrusion length, and position being defined.<br/>
    /// </summary>
    /// <definition_notes>HISTORY New entity in IFC4.<br/>
    ///<br/>
    ///  IFC4x1 Addendum 1: predefined types renamed, see also #1274 <br/>
    ///  HISTORY No revision<br/>
    ///  Deprecated: none<br/>
    ///  Deprecation Notice: none<br/>
    ///  Change Log: 2016, Dec, Addendum 2: definition override removed; IFC4 Addendum 1: Added supportable predefined Types<br/>
    ///  Revision Number: None<br/>
    ///  Revised Date: 2016-12-09 (yyyy-mm-dd)<br/>
    ///  <br/>
    ///  Revolent #9208
    ///  </definition_notes>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCableCarrierSegment : IfcFlowSegment
    {
        private System.Nullable<IfcCableCarrierSegmentTypeEnum>  predefinedType  ;
        /// <summary>
        /// PredefinedType: This property will hold a value of IfcCableCarrierSegmentTypeEnum that identifies the predefined type of the cable carrier segment.<br/>
        /// Change Log: Revision Number 1, Revision Date: 2008-02-13, Explanation: Re-engineered using formal attribute and type. So far it has been a <a id="effective_link_730" href="HTML/IfcText.htm">IfcText</a>."
        /// </summary>
        [zkb]
        public System.Nullable<IfcCableCarrierSegmentTypeEnum>  PredefinedType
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
