using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTimeSeriesValue4X3 : IfcEntityBase   
    {
        private IfcCollection<IfcValue4X3> listValues;
        
        /// <summary>
        /// &lt;p&gt;The list of &lt;code&gt;IfcValue&lt;/code&gt; s that defines the value at the given timestep.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcValue4X3))]
        public  IfcCollection<IfcValue4X3> ListValues
        {
            get
            {
                return   listValues;
            }
            
            set
            {
                listValues = value;
            }
        }
    }
}
