using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcRevolvedAreaSolidTapered4 : IfcRevolvedAreaSolid4
    {

        private IfcProfileDef4 endSweptArea;


        [EntityAttribute]
        public IfcProfileDef4 EndSweptArea
        {
            get { return this.endSweptArea; }
            set { this.endSweptArea = value; }
        }
    }
}
