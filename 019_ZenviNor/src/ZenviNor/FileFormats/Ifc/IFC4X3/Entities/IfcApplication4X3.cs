using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcApplication4X3 : IfcEntityBase
	{
        [EntityAttribute]
        public IfcOrganization4X3 ApplicationDeveloper { get; set; }
        [EntityAttribute]
        public IfcLabel4X3 Version { get; set; }
        [EntityAttribute]
        public IfcLabel4X3 ApplicationFullName { get; set; }
        [EntityAttribute]
        public IfcIdentifier4X3 ApplicationIdentifier { get; set; }
    }
}
