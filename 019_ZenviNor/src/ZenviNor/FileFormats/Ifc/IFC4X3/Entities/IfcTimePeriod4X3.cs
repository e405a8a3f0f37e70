using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// &lt;p&gt;An IfcTimePeriod defines a period usually in time (or clock time).&lt;/p&gt;
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTimePeriod4X3 : IfcEntityBase   
    {
        private IfcTime4X3 startTime;
        private IfcTime4X3 endTime;
        
        /// <summary>
        /// &lt;p&gt;Start time of the time period.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcTime4X3 StartTime
        {
            get
            {
                return   startTime;
            }
            
            set
            {
                startTime = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;End time of the time period.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcTime4X3 EndTime
        {
            get
            {
                return   endTime;
            }
            
            set
            {
                endTime = value;
            }
        }
    }
}
