namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcEllipseProfileDef2X3 : IfcParameterizedProfileDef2X3, IPlacedEntity, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        Types.IfcPositiveLengthMeasure2X3 _semiAxis1; // : IfcPositiveLengthMeasure;
        Types.IfcPositiveLengthMeasure2X3 _semiAxis2; // : IfcPositiveLengthMeasure;

        [EntityAttribute]
        public  Types.IfcPositiveLengthMeasure2X3 SemiAxis1 { get { return (Types.IfcPositiveLengthMeasure2X3)this._semiAxis1; } set { this._semiAxis1 = value; } }

        [EntityAttribute]
        public  Types.IfcPositiveLengthMeasure2X3 SemiAxis2 { get { return (Types.IfcPositiveLengthMeasure2X3)this._semiAxis2; } set { this._semiAxis2 = value; } }

        double IPlacedEntity.Width()
        {
            return (double)this.SemiAxis1.Value.Value;
        }

        double IPlacedEntity.Height()
        {
            return (double)this.SemiAxis2.Value.Value;
        }
    }
}
