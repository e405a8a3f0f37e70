using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Lookup Description: IfcWindowLiningProperties specifies a set of parameters defining the main body of a window. It has an attached shape representation providing shape aspect information such as sweep curve, profile, sweep-direction and sections
    /// </summary>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWindowLiningProperties2X3 :  IfcPropertySetDefinition2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 liningDepth;		//IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 liningThickness;		//IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 transomThickness;		//OPTIONAL IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 mullionThickness;		//OPTIONAL IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 firstTransomOffset;		//OPTIONAL IfcNormalisedRatioMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 secondTransomOffset;		//OPTIONAL IfcNormalisedRatioMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 firstMullionOffset;		//OPTIONAL IfcNormalisedRatioMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 secondMullionOffset;		//OPTIONAL IfcNormalisedRatioMeasure
        private IfcShapeAspect2X3 shapeAspectStyle;		//OPTIONAL IfcShapeAspect

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 LiningDepth
        {
            get { return this.liningDepth; }
            set { this.liningDepth = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 LiningThickness
        {
            get { return this.liningThickness; }
            set { this.liningThickness = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 TransomThickness
        {
            get { return this.transomThickness; }
            set { this.transomThickness = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 MullionThickness
        {
            get { return this.mullionThickness; }
            set { this.mullionThickness = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 FirstTransomOffset
        {
            get { return this.firstTransomOffset; }
            set { this.firstTransomOffset = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 SecondTransomOffset
        {
            get { return this.secondTransomOffset; }
            set { this.secondTransomOffset = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 FirstMullionOffset
        {
            get { return this.firstMullionOffset; }
            set { this.firstMullionOffset = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 SecondMullionOffset
        {
            get { return this.secondMullionOffset; }
            set { this.secondMullionOffset = value; }
        }

        [EntityAttribute]
        public IfcShapeAspect2X3 ShapeAspectStyle
        {
            get { return this.shapeAspectStyle; }
            set { this.shapeAspectStyle = value; }
        }
    }
}
