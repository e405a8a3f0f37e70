using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// BINARY? --- Any.  UsedIn: IfcPropertyListValue.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyListValue4 : IfcSimpleProperty4
    {
        private IfcCollection<IfcValue4> _ListValues = new IfcCollection<IfcValue4>();
                
        /// <summary>
        /// A bounded or unbounded list of values defining the value of the property. IfcValue provides the explicit definition of the data type as well as the value.
        /// </summary>
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcValue4))]
        public IfcCollection<IfcValue4> ListValues
        {
            get
            {
                return this._ListValues;
            }
            set
            {
                this._ListValues = value;
            }
        }
        
        private IfcUnit4 _Unit;
                
        /// <summary>
        /// The unit of the nominal value. If not provided the unit will default to project units per its unit type.
        /// </summary>
        
        [EntityAttribute()]
        public IfcUnit4 Unit
        {
            get
            {
                return this._Unit;
            }
            set
            {
                this._Unit = value;
            }
        }
    }
}
