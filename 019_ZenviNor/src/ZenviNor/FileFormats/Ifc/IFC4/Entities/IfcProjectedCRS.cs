using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectedCRS : IfcCoordinateReferenceSystem
    {
    
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier mapProjection;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier mapZone;
        private IfcNamedUnit mapUnit;
    
        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier MapProjection
        {
            get => mapProjection;
            set => mapProjection = value;
        }
    
        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier MapZone
        {
            get => mapZone;
            set => mapZone = value;
        }
    
        [EntityMember]
        public IfcNamedUnit MapUnit
        {
            get => mapUnit;
            set => mapUnit = value;
        }
    }
}
