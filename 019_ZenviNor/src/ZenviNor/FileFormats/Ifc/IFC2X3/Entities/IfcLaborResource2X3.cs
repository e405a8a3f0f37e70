using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLaborResource2X3 : IfcConstructionResource2X3
    {
        IfcText2X3 _skillSet;

        [EntityAttribute()]
        public IfcText2X3 SkillSet
        {
            get { return this._skillSet; }
            set { this._skillSet = value; }
        }
    }
}
