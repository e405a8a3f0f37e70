namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using Types;
    using ZenviNor.FileFormats.Ifc;
    
    /// <summary>
    /// Entity IfcReference
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcReference4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEntityBase
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 typeIdentifier;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 attributeIdentifier;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 instanceName;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4> listPositions;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcReference4 innerReference;
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 TypeIdentifier
        {
            get
            {
                return this.typeIdentifier;
            }
            set
            {
                this.typeIdentifier = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 AttributeIdentifier
        {
            get
            {
                return this.attributeIdentifier;
            }
            set
            {
                this.attributeIdentifier = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 InstanceName
        {
            get
            {
                return this.instanceName;
            }
            set
            {
                this.instanceName = value;
            }
        }
        
        [EntityAttribute]
        [TypeReference(TargetType=typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInteger4> ListPositions
        {
            get
            {
                return this.listPositions;
            }
            set
            {
                this.listPositions = value;
            }
        }
        
        [EntityAttribute]public ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcReference4 InnerReference
        {
            get
            {
                return this.innerReference;
            }
            set
            {
                this.innerReference = value;
            }
        }
    }
}
