using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// &lt;p&gt;The &lt;code&gt;IfcTriangulatedIrregularNetwork&lt;/code&gt; describes a surface as a 2.5D surface model where each position has unique X and Y coordinates and a single Z value.&lt;/p&gt;
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTriangulatedIrregularNetwork4X3 : IfcTriangulatedFaceSet4X3   
    {
        private IfcCollection<IfcInteger4X3> flags;
        
        /// <summary>
        /// &lt;p&gt;List of integer flags, one for each triangle.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger4X3))]
        public  IfcCollection<IfcInteger4X3> Flags
        {
            get
            {
                return   flags;
            }
            
            set
            {
                flags = value;
            }
        }
    }
}
