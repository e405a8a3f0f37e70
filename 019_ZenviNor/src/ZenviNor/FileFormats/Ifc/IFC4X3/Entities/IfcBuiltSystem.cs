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
    /// <p>This entity comprises a specialized usage of the <a id="effective_link_86" href="HTML/IfcSystem.htm">IfcSystem</a> supporting the construction of built components. It comprises a collection of <a id="effective_link_101" href="HTML/IfcElement.htm">IfcElement</a>s that are supporting another <a id="effective_link_108" href="HTML/IfcProduct.htm">IfcProduct</a> (e.g. an <a id="effective_link_109" href="HTML/IfcBuildingElement.htm">IfcBuildingElement</a> such as a wall), or a spatial structure such as an <a id="effective_link_110" href="HTML/IfcSpace.htm">IfcSpace</a> or <a id="effective_link_111" href="HTML/IfcBuildingStorey.htm">IfcBuildingStorey</a>.</p><p>Examples cited in the IFC Model Guide are: 1. "Reinforcement", which concerns the group of reinforcing <a id="effective_link_102" href="HTML/IfcReinforcingBar.htm">IfcReinforcingBar</a>s, <a id="effective_link_103" href="HTML/IfcReinforcingMesh.htm">IfcReinforcingMesh</a> etc. that together support a reinforced concrete structure; 2. The collection of tiles that together build up a complete wall surface for the wall <a id="effective_link_104" href="HTML/IfcElementAssembly.htm">IfcElementAssembly</a>; 3. "Foundation", which concerns all the elements that make up a foundation, such as piles, caissons and the footing itself.</p><p id="definition_notes">IFC4 Change Log Development of schema definition.<br/><br/>HISTORY New entity in IFC2x3.</p>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBuiltSystem : IfcSystem
    {
        private System.Nullable<IfcBuiltSystemTypeEnum>  predefinedType  ;
        private IfcLabel  longName  ;
        /// <summary>
        /// Returns or sets a particular predefined type for an element system, from which the appropriate property set can be determined. The enumeration-valuse can be further specialized using the <a id="effective_link_422" href="HTML/IfcBuiltSystem.htm">ObjectType</a> attribute.<p id="definition_notes">IFC4 Schema Changelog Added: IfcBuiltSystemTypeEnum.EMBEDDED implementation detail for IfcElementAssembly<br/><br/>IFC4 Report #5921 – ISSUE changed from IfcElementTypeEnum to new defined type IfcBuiltSystemTypeEnum</p> 
		/// </summary>
		[zkb]
        public System.Nullable<IfcBuiltSystemTypeEnum>  PredefinedType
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
        /// <summary>
        /// Returns or sets the formal name, by which the element system is referred to within a particular project context.<p id="definition_notes">IFC4 CHANGE Attribute has been added at supertype IfcGroup and overridden by inverse attributes in the subtypes.</p>
        /// </summary>
        [zkb]
        public IfcLabel  LongName
        {
            get
            {
                return this.longName;
            }
            set
            {
                this.longName = value;
            }
        }
    }
}
