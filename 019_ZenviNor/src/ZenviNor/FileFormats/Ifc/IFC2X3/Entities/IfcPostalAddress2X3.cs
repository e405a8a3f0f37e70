using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public class IfcPostalAddress2X3 : IfcAddress2X3
    {
        private IfcLabel2X3 fymb;
        private IfcCollection<IfcLabel2X3> fymc;
        private IfcLabel2X3 fymd;
        private IfcLabel2X3 fyme;
        private IfcLabel2X3 fymf;
        private IfcLabel2X3 fymg;
        private IfcLabel2X3 fymh;

        [EntityAttribute]
        public IfcLabel2X3 InternalLocation { get { return this.fymb; } set { this.fymb = value; } }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel2X3))]
        public IfcCollection<IfcLabel2X3> AddressLines { get { return this.fymc; } set { this.fymc = value; } }

        [EntityAttribute]
        public IfcLabel2X3 PostalBox { get { return this.fymd; } set { this.fymd = value; } }

        [EntityAttribute]
        public IfcLabel2X3 Town { get { return this.fyme; } set { this.fyme = value; } }

        [EntityAttribute]
        public IfcLabel2X3 Region { get { return this.fymf; } set { this.fymf = value; } }

        [EntityAttribute]
        public IfcLabel2X3 PostalCode { get { return this.fymg; } set { this.fymg = value; } }

        [EntityAttribute]
        public IfcLabel2X3 Country { get { return this.fymh; } set { this.fymh = value; } }
    }
}
