using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcementBarProperties4X3 : IfcPreDefinedProperties4X3
    { 
        private IfcAreaMeasure4X3 totalCrossSectionArea;
        [EntityAttribute]
		public IfcAreaMeasure4X3 TotalCrossSectionArea {
			get {
				return this.totalCrossSectionArea;
			}
			set {
                this.totalCrossSectionArea = value;
			}
		}        
        private IfcLabel4X3 steelGrade;
        [EntityAttribute]
		public IfcLabel4X3 SteelGrade {
			get {
				return this.steelGrade;
			}
			set {
                this.steelGrade = value;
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
        private IfcLengthMeasure4X3 effectiveDepth;
        [EntityAttribute]
		public IfcLengthMeasure4X3 EffectiveDepth {
			get {
				return this.effectiveDepth;
			}
			set {
                this.effectiveDepth = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 nominalBarDiameter;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 NominalBarDiameter {
			get {
				return this.nominalBarDiameter;
			}
			set {
                this.nominalBarDiameter = value;
			}
		}        
        private IfcCountMeasure4X3 barCount;
        [EntityAttribute]
		public IfcCountMeasure4X3 BarCount {
			get {
				return this.barCount;
			}
			set {
                this.barCount = value;
			}
		}
    }
}
