using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DrawingSettings;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcColourRgb : IfcColourSpecification, IIfcColourRgb, IIfcColourSpecification, IIfcPresentationItem, IIfcEntity, IDrawingEntity
    {
        private IfcNormalisedRatioMeasure red;
        private IfcNormalisedRatioMeasure green;
        private IfcNormalisedRatioMeasure blue;

        double IIfcColourRgb.GetRed()
        {
            return Red.Value.Value;
        }

        double IIfcColourRgb.GetGreen()
        {
            return Green.Value.Value;
        }

        double IIfcColourRgb.GetBlue()
        {
            return Blue.Value.Value;
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure Red
        {
            get => red;
            set => red = value;
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure Green
        {
            get => green;
            set => green = value;
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure Blue
        {
            get => blue;
            set => blue = value;
        }
    }
}
