using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcColourRgb2X3 : IfcColourSpecification2X3,
        IIfcMeasure, IColourSpecificationItem, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        //privates
        private IfcNormalisedRatioMeasure2X3 red;

        //public properties

        //9.1  Subtype of: IfcColourSpecification

        [EntityAttribute]
        public IfcNormalisedRatioMeasure2X3 Red
        {
            get { return red; }
            set { red = value; }
        }	//IfcNormalisedRatioMeasure2X3

        [EntityAttribute]
        public IfcNormalisedRatioMeasure2X3 Green { get; set; }	//IfcNormalisedRatioMeasure2X3

        [EntityAttribute]
        public IfcNormalisedRatioMeasure2X3 Blue { get; set; }	//IfcNormalisedRatioMeasure2X3


        //derived


        double IIfcMeasure.GetMagnitude()
        {
            return this.Red.Value.Value;
        }

        double IIfcMeasure.GetScale()
        {
            return this.Green.Value.Value;
        }

        double IIfcMeasure.GetBias()
        {
            return this.Blue.Value.Value;
        }
    }
}
