namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Parser;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Validation;
    using System;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using ZenviNor.FileFormats.Ifc.IFC2X3.TypesHelper;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcApplication2X3 : IfcEntityBase
    {
        
        private IfcOrganization2X3 applicationDeveloper;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 version;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 applicationFullName;
        
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3 applicationIdentifier;
        
        [EntityAttribute()]
        public IfcOrganization2X3 ApplicationDeveloper
        {
            get
            {
                return this.applicationDeveloper;
            }
            set
            {
                this.applicationDeveloper = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 ApplicationFullName
        {
            get
            {
                return this.applicationFullName;
            }
            set
            {
                this.applicationFullName = value;
            }
        }
        
        [EntityAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIdentifier2X3 ApplicationIdentifier
        {
            get
            {
                return this.applicationIdentifier;
            }
            set
            {
                this.applicationIdentifier = value;
            }
        }
    }
}
