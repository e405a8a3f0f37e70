namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcAddress2X3 : IfcEntityBase
    {
        
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAddressTypeEnum2X3> purpose;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 description;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 userDefinedPurpose;
        
        [EntityAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAddressTypeEnum2X3> Purpose
        {
            get
            {
                return this.purpose;
            }
            set
            {
                this.purpose = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcText2X3 Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 UserDefinedPurpose
        {
            get
            {
                return this.userDefinedPurpose;
            }
            set
            {
                this.userDefinedPurpose = value;
            }
        }
        
        private bool IsAddressOfPerson(IfcPerson2X3 person)
        {
            if ((person.Addresses != null))
            {
                return person.Addresses.Contains(this);
            }
            return false;
        }
        
        private bool IsAddressOfOrganization(IfcOrganization2X3 organization)
        {
            if ((organization.Addresses != null))
            {
                return organization.Addresses.Contains(this);
            }
            return false;
        }
    }
}
