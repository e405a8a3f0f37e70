using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProfileProperties : IfcExtendedProperties
    {
    
        private IfcProfileDef profileDefinition;
    
        [EntityMember]
        public IfcProfileDef ProfileDefinition
        {
            get => profileDefinition;
            set => profileDefinition = value;
        }
    }
}
