using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcUShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IUShapeProfileDimensions, IDimensionedProfile, IGeometryEntity
    {
        #region Fields

        private IfcPositiveLengthMeasure2X3 fzku;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 Depth { get => fzku; set => fzku = value; }

        private IfcPositiveLengthMeasure2X3 fzkv;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 FlangeWidth { get => fzkv; set => fzkv = value; }

        private IfcPositiveLengthMeasure2X3 fzkw;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 WebThickness { get => fzkw; set => fzkw = value; }

        private IfcPositiveLengthMeasure2X3 fzkx;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 FlangeThickness { get => fzkx; set => fzkx = value; }

        private IfcPositiveLengthMeasure2X3 fzky;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 FilletRadius { get => fzky; set => fzky = value; }

        private IfcPositiveLengthMeasure2X3 fzkz;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 EdgeRadius { get => fzkz; set => fzkz = value; }

        private IfcPlaneAngleMeasure2X3 fzla;
        [EntityAttribute]
        public IfcPlaneAngleMeasure2X3 FlangeSlope { get => fzla; set => fzla = value; }

        private IfcPositiveLengthMeasure2X3 fzlb;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 CentreOfGravityInX { get => fzlb; set => fzlb = value; }
        double IUShapeProfileDimensions.GetMinX() { return  this.Depth.Value.Value; }

        double IUShapeProfileDimensions.GetMinY() { return  this.FlangeWidth.Value.Value; }

        double IUShapeProfileDimensions.GetMaxX() { return  this.WebThickness.Value.Value; }

        double IUShapeProfileDimensions.GetMaxY() { return  this.FlangeThickness.Value.Value; }

        double IUShapeProfileDimensions.GetWidth()
        {
            if (this.FilletRadius != null)
            {

                return  this.FilletRadius.Value.Value;
            }
            else

            {
                return 0.0;
            }
        }

        double IUShapeProfileDimensions.GetDepth()
        {
            if (this.FlangeSlope != null)
            {

                return  this.FlangeSlope.Value;
            }
            else
            {
                return 0.0;
            }
        }

        double IUShapeProfileDimensions.GetHeight()
        {
            if (this.EdgeRadius != null)
            {

                return  this.EdgeRadius.Value.Value;
            }
            else
            {
                return 0.0;
            }
        }

        #endregion
    }
}
