using System;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectOrder : IfcControl
    {
        private System.Nullable<IfcProjectOrderTypeEnum> predefinedType;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel status;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText longDescription;

        [EntityMember]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProjectOrderTypeEnum> PredefinedType
        {
            get => predefinedType;
            set => predefinedType = value;
        }

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Status
        {
            get => status;
            set => status = value;
        }

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText LongDescription
        {
            get => longDescription;
            set => longDescription = value;
        }
    }
}
