using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceStyle : IfcPresentationStyle
    {
        private IfcSurfaceSide? side;
        private IfcCollection<IfcSurfaceStyleElementSelect> styles;
        [IfcAttribute]
        public IfcSurfaceSide? Side
        {
            get
            {
                return this.side;
            }

            set
            {
                this.side = value;
            }
        }

        [IfcAttribute]
        [IfcList(ItemType = typeof(IfcSurfaceStyleElementSelect))]
        public IfcCollection<IfcSurfaceStyleElementSelect> Styles
        {
            get
            {
                return this.styles;
            }

            set
            {
                this.styles = value;
            }
        }
    }
}
