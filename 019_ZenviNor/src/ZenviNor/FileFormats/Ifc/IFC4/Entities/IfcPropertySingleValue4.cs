using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// BINARY? --- Any.  UsedIn: IfcPropertySingleValue.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertySingleValue4 : IfcSimpleProperty4
    {
        private IfcValue4 _NominalValue;
                
        /// <summary>
        /// The nominal value of a simple property as defined by a data type through IfcValue. IfcValue provides the explicit definition of the data type as well as the value. It is given here in-line and not as a reference to an IfcValue (which does not exist). If IfcValue supports linguistic identifiers, then an identifier may be given by which the value may be replaced for display purpose.
        /// </summary>
        
        [EntityAttribute()]
        public IfcValue4 NominalValue
        {
            get
            {
                return this._NominalValue;
            }
            set
            {
                this._NominalValue = value;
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
