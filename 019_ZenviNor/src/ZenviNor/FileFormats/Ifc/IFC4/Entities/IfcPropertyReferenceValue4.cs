using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// BINARY? --- Any.  UsedIn: IfcPropertyReferenceValue.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyReferenceValue4 : IfcSimpleProperty4
    {
        private IfcText4 _UsageName;
                
        /// <summary>
        /// An optional textual description of how this IfcPropertyReferenceValue is used within the context of the property set that this instance is assigned to.
        /// </summary>
        
        [EntityAttribute()]
        public IfcText4 UsageName
        {
            get
            {
                return this._UsageName;
            }
            set
            {
                this._UsageName = value;
            }
        }
        
        private IfcObjectReferenceSelect4 _PropertyReference;

        /// <summary>
        /// The reference to another property to which a value reference is referencing to. In this case the IfcPropertyReferenceValue is a pointer, while the IfcProperty instance referenced by PropertyReference is the real object definition that may have an associated IfcPropertyDependencyRelationship.
        /// </summary>
        
        [EntityAttribute()]
        public IfcObjectReferenceSelect4 PropertyReference
        {
            get
            {
                return this._PropertyReference;
            }
            set
            {
                this._PropertyReference = value;
            }
        }
    }
}
