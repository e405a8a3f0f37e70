using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelaxation2X3 : IfcEntityBase {
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 relaxationValue;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 initialStress;

	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 RelaxationValue {
		get { return relaxationValue; }
		set { relaxationValue = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 InitialStress {
		get { return initialStress; }
		set { initialStress = value;}
	}

}
}
