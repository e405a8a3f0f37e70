using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcingBarType4X3 : IfcReinforcingElementType4X3
    { 
        private IfcReinforcingBarTypeEnum4X3? predefinedType;
        [EntityAttribute]
		public IfcReinforcingBarTypeEnum4X3? PredefinedType {
			get {
				return this.predefinedType;
			}
			set {
                this.predefinedType = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 nominalDiameter;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 NominalDiameter {
			get {
				return this.nominalDiameter;
			}
			set {
                this.nominalDiameter = value;
			}
		}        
        private IfcAreaMeasure4X3 crossSectionArea;
        [EntityAttribute]
		public IfcAreaMeasure4X3 CrossSectionArea {
			get {
				return this.crossSectionArea;
			}
			set {
                this.crossSectionArea = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 barLength;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 BarLength {
			get {
				return this.barLength;
			}
			set {
                this.barLength = value;
			}
		}        
        private IfcReinforcingBarSurfaceEnum4X3? barSurface;
        [EntityAttribute]
		public IfcReinforcingBarSurfaceEnum4X3? BarSurface {
			get {
				return this.barSurface;
			}
			set {
                this.barSurface = value;
			}
		}        
        private IfcLabel4X3 bendingShapeCode;
        [EntityAttribute]
		public IfcLabel4X3 BendingShapeCode {
			get {
				return this.bendingShapeCode;
			}
			set {
                this.bendingShapeCode = value;
			}
		}        
        private IfcCollection<IfcBendingParameterSelect4X3> bendingParameters;
        [TypeReference(TargetType = typeof(IfcBendingParameterSelect4X3))]
        [EntityAttribute]
		public IfcCollection<IfcBendingParameterSelect4X3> BendingParameters {
			get {
				return this.bendingParameters;
			}
			set {
                this.bendingParameters = value;
			}
		}
    }
}
