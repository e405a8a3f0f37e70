using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceStyleRefraction : IfcPresentationItem
    {
        private IfcReal refractionIndex;
        private IfcReal dispersionFactor;
        [IfcAttribute]
        public IfcReal RefractionIndex
        {
            get
            {
                return this.refractionIndex;
            }

            set
            {
                this.refractionIndex = value;
            }
        }

        [IfcAttribute]
        public IfcReal DispersionFactor
        {
            get
            {
                return this.dispersionFactor;
            }

            set
            {
                this.dispersionFactor = value;
            }
        }
    }
}
