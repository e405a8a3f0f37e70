using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// BINARY? --- Any.  UsedIn: IfcPropertyEnumeratedValue.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyEnumeratedValue4 : IfcSimpleProperty4
    {
        private IfcCollection<IfcValue4> _EnumerationValues = new IfcCollection<IfcValue4>();
                
        /// <summary>
        /// A bounded or unbounded enumeration of values defining the value of the property. IfcValue provides the explicit definition of the data type as well as the value. It is given here in-line and not as a reference to an IfcValue (which does not exist). 					If IfcValue supports linguistic identifiers, then an identifier may be given by which the value may be replaced for display purpose.
        /// </summary>
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcValue4))]
        public IfcCollection<IfcValue4> EnumerationValues
        {
            get
            {
                return this._EnumerationValues;
            }
            set
            {
                this._EnumerationValues = value;
            }
        }

        private IfcPropertyEnumeration4 _EnumerationReference;
                
        /// <summary>
        /// An optional reference to a property enumeration (i.e. a pre-defined set of value options) that limits the value 	choices for the enumerated property.
        /// </summary>
        
        [EntityAttribute()]
        public IfcPropertyEnumeration4 EnumerationReference
        {
            get
            {
                return this._EnumerationReference;
            }
            set
            {
                this._EnumerationReference = value;
            }
        }
    }
}
