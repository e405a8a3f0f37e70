using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRoofType4 : IfcBuildingElementType4
    {

        private IfcRoofTypeEnum4? predefinedType;


        [EntityAttribute]
        public IfcRoofTypeEnum4? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
