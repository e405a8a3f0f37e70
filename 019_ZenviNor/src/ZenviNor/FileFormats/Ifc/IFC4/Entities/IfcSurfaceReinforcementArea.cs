using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceReinforcementArea : IfcStructuralLoadOrResult
    {
        private IfcCollection<IfcLengthMeasure> surfaceReinforcement1;
        private IfcCollection<IfcLengthMeasure> surfaceReinforcement2;
        private IfcRatioMeasure shearReinforcement;
        [IfcAttribute]
        [IfcList(ItemType = typeof(IfcLengthMeasure))]
        public IfcCollection<IfcLengthMeasure> SurfaceReinforcement1
        {
            get
            {
                return this.surfaceReinforcement1;
            }

            set
            {
                this.surfaceReinforcement1 = value;
            }
        }

        [IfcAttribute]
        [IfcList(ItemType = typeof(IfcLengthMeasure))]
        public IfcCollection<IfcLengthMeasure> SurfaceReinforcement2
        {
            get
            {
                return this.surfaceReinforcement2;
            }

            set
            {
                this.surfaceReinforcement2 = value;
            }
        }

        [IfcAttribute]
        public IfcRatioMeasure ShearReinforcement
        {
            get
            {
                return this.shearReinforcement;
            }

            set
            {
                this.shearReinforcement = value;
            }
        }
    }
}
