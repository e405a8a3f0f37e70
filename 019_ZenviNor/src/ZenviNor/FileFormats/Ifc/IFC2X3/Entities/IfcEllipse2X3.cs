namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Xml.Serialization;
    using System.Dynamic;
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcEllipse2X3 : IfcConic2X3, IParametricEntity, IRangeSpan, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        Types.IfcPositiveLengthMeasure2X3 _semiAxis1; // : IfcPositiveLengthMeasure;
        Types.IfcPositiveLengthMeasure2X3 _semiAxis2; // : IfcPositiveLengthMeasure;

        [EntityAttribute]
        public  Types.IfcPositiveLengthMeasure2X3 SemiAxis1 { get { return (Types.IfcPositiveLengthMeasure2X3)this._semiAxis1; } set { this._semiAxis1 = value; } }

        [EntityAttribute]
        public  Types.IfcPositiveLengthMeasure2X3 SemiAxis2 { get { return (Types.IfcPositiveLengthMeasure2X3)this._semiAxis2; } set { this._semiAxis2 = value; } }

        double IParametricEntity.GetStartParam()
        {
            return (double)this.SemiAxis1.Value.Value;
        }

        double IParametricEntity.GetEndParam()
        {
            return (double)this.SemiAxis2.Value.Value;
        }
    }
}
