using System.CodeDom.Compiler;
using ZenviNor.Number;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Codegen;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IfcLineHandling;
using ZenviNor.FileFormats.Ifc.Platform;
using ZenviNor.FileFormats.Ifc.Session;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.Step.Writer;
using ZenviNor.FileFormats.Ifc.Step.Writer.ModelWriterStates;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Utils;
using ZenviNor.FileFormats.Ifc.Templates;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcZShapeProfileDef : IfcParameterizedProfileDef, IIfcFlangedProfileDef, IIfcProfileDefinition, IIfcParameterizedProfile, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure depth;
        private IfcPositiveLengthMeasure flangeWidth;
        private IfcPositiveLengthMeasure webThickness;
        private IfcPositiveLengthMeasure flangeThickness;
        private IfcNonNegativeLengthMeasure filletRadius;
        private IfcNonNegativeLengthMeasure edgeRadius;
        #region IIfcFlangedProfileDef Implementations
        double IIfcFlangedProfileDef.___DepthValue()
        {
            return Depth.Value.Value;
        }
        double IIfcFlangedProfileDef.___FlangeWidthValue()
        {
            return FlangeWidth.Value.Value;
        }
        double IIfcFlangedProfileDef.___WebThicknessValue()
        {
            return WebThickness.Value.Value;
        }
        double IIfcFlangedProfileDef.___FlangeThicknessValue()
        {
            return FlangeThickness.Value.Value;
        }
        double IIfcFlangedProfileDef.___FilletRadiusValue()
        {
            if (FilletRadius != null)
            {
                return FilletRadius.Value.Value;
            }
            return 0;
        }
        double IIfcFlangedProfileDef.___EdgeRadiusValue()
        {
            if (EdgeRadius != null)
            {
                return EdgeRadius.Value.Value;
            }
            return 0;
        }
        #endregion

        [ExplicitAttribute]
        public IfcPositiveLengthMeasure Depth
        {
            get { return this.depth; }
            set { this.depth = value; }
        }
        [ExplicitAttribute]
        public IfcPositiveLengthMeasure FlangeWidth
        {
            get { return this.flangeWidth; }
            set { this.flangeWidth = value; }
        }
        [ExplicitAttribute]
        public IfcPositiveLengthMeasure WebThickness
        {
            get { return this.webThickness; }
            set { this.webThickness = value; }
        }
        [ExplicitAttribute]
        public IfcPositiveLengthMeasure FlangeThickness
        {
            get { return this.flangeThickness; }
            set { this.flangeThickness = value; }
        }
        [ExplicitAttribute]
        public IfcNonNegativeLengthMeasure FilletRadius
        {
            get { return this.filletRadius; }
            set { this.filletRadius = value; }
        }
        [ExplicitAttribute]
        public IfcNonNegativeLengthMeasure EdgeRadius
        {
            get { return this.edgeRadius; }
            set { this.edgeRadius = value; }
        }
    }
}
