using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceStyleShading : IfcPresentationItem
    {
        private IfcColourRgb surfaceColour;
        private IfcNormalisedRatioMeasure transparency;
        [IfcAttribute]
        public IfcColourRgb SurfaceColour
        {
            get
            {
                return this.surfaceColour;
            }

            set
            {
                this.surfaceColour = value;
            }
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure Transparency
        {
            get
            {
                return this.transparency;
            }

            set
            {
                this.transparency = value;
            }
        }
    }
}
