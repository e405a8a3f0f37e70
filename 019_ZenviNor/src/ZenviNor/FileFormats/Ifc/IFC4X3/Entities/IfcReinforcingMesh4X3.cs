using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcingMesh4X3 : IfcReinforcingElement4X3
    { 
        private IfcPositiveLengthMeasure4X3 meshLength;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 MeshLength {
			get {
				return this.meshLength;
			}
			set {
                this.meshLength = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 meshWidth;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 MeshWidth {
			get {
				return this.meshWidth;
			}
			set {
                this.meshWidth = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 longitudinalBarNominalDiameter;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 LongitudinalBarNominalDiameter {
			get {
				return this.longitudinalBarNominalDiameter;
			}
			set {
                this.longitudinalBarNominalDiameter = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 transverseBarNominalDiameter;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 TransverseBarNominalDiameter {
			get {
				return this.transverseBarNominalDiameter;
			}
			set {
                this.transverseBarNominalDiameter = value;
			}
		}        
        private IfcAreaMeasure4X3 longitudinalBarCrossSectionArea;
        [EntityAttribute]
		public IfcAreaMeasure4X3 LongitudinalBarCrossSectionArea {
			get {
				return this.longitudinalBarCrossSectionArea;
			}
			set {
                this.longitudinalBarCrossSectionArea = value;
			}
		}        
        private IfcAreaMeasure4X3 transverseBarCrossSectionArea;
        [EntityAttribute]
		public IfcAreaMeasure4X3 TransverseBarCrossSectionArea {
			get {
				return this.transverseBarCrossSectionArea;
			}
			set {
                this.transverseBarCrossSectionArea = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 longitudinalBarSpacing;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 LongitudinalBarSpacing {
			get {
				return this.longitudinalBarSpacing;
			}
			set {
                this.longitudinalBarSpacing = value;
			}
		}        
        private IfcPositiveLengthMeasure4X3 transverseBarSpacing;
        [EntityAttribute]
		public IfcPositiveLengthMeasure4X3 TransverseBarSpacing {
			get {
				return this.transverseBarSpacing;
			}
			set {
                this.transverseBarSpacing = value;
			}
		}        
        private IfcReinforcingMeshTypeEnum4X3? predefinedType;
        [EntityAttribute]
		public IfcReinforcingMeshTypeEnum4X3? PredefinedType {
			get {
				return this.predefinedType;
			}
			set {
                this.predefinedType = value;
			}
		}
    }
}
