using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSectionProperties4 : IfcPreDefinedProperties4
    {
        private IfcSectionTypeEnum4? sectionType;
        private IfcProfileDef4 startProfile;
        private IfcProfileDef4 endProfile;

        [EntityAttribute]
        public IfcSectionTypeEnum4? SectionType
        {
            get { return this.sectionType; }
            set { this.sectionType = value; }
        }

        [EntityAttribute]
        public IfcProfileDef4 StartProfile
        {
            get { return this.startProfile; }
            set { this.startProfile = value; }
        }
        [EntityAttribute]
        public IfcProfileDef4 EndProfile
        {
            get { return this.endProfile; }
            set { this.endProfile = value; }
        }
    }
}
