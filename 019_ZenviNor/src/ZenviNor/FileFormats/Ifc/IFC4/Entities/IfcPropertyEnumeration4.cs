using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Linq;

    

    /// <summary>
    /// Definition from IAI: Defines the possible pre-defined options of value assignment, i.e. the enumerated items that may be assigned to the nominal value of a property within the scope of the property set that this enumeration definition is assigned to.
    /// 
    /// HISTORY New entity in IFC Release&nbsp;2x2.
    /// 
    ///  NOTE With respect to the work of ISO, a goal to express property enumerations through ISO 13584 has been shifelid towards IFC.
    /// 
    /// HISTORY With IFC4 the enumeration of values has been revised in two signficant ways. First, like for all properties, the nomial value provides the value, not the enuemeration is defined as such, but only its possible range of valies. Second, as an extension, each value may now be characterized by a selection type, so that it does not have to be a number, string, or logical value, it can also be a measure or a date etc.
    /// 
    ///  IfcPropertyEnumeration defines the enumeration of possible values for a property that have to be selected during design, resp. change initiation.
    /// 
    /// 
    /// <blockquote class="ifc-gray-box">
    ///
    /// 
    ///  EXAMPLE  An example would be the definition of a property enumeration for the calculation method. As an enumerated value it could have only one of the following values: 'Average', 'Minimum', 'Maximum', 'Average of unique', 'Mean', 'All'.
    /// </blockquote>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyEnumeration4 : IfcPropertyAbstraction4
    {
        private IfcLabel4 _Name;
                
        /// <summary>
        /// An identifier that designates, and allows to reference, the property enumeration. The name of the property enumeration is unique within a project as referenced through IfcProject.
        /// </summary>
        
        [EntityAttribute()]
        public IfcLabel4 Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        private IfcCollection<IfcValue4> _EnumerationValues = new IfcCollection<IfcValue4>();
                
        /// <summary>
        /// The enumerated items that may be assigned as the NominalValue to the IfcPropertyEnumeration.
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
        
        private IfcUnit4 _Unit;
                
        /// <summary>
        /// The unit of the enumeration values. Enumeration value can only be provided through measure values with same units, or not provided at all.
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
