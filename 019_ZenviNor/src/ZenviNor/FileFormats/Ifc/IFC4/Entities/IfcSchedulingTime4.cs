using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcSchedulingTime4 : IfcEntityBase
    {

        private IfcLabel4 name;		
        private IfcDataOriginEnum4? dataOrigin;		
        private IfcLabel4 userDefinedDataOrigin;		


        [EntityAttribute]
        public IfcLabel4 Name
        {
            get { return this.name; }
            set { this.name = value; }
        }		
        [EntityAttribute]
        public IfcDataOriginEnum4? DataOrigin
        {
            get { return this.dataOrigin; }
            set { this.dataOrigin = value; }
        }		
        [EntityAttribute]
        public IfcLabel4 UserDefinedDataOrigin
        {
            get { return this.userDefinedDataOrigin; }
            set { this.userDefinedDataOrigin = value; }
        }		
    }
}
