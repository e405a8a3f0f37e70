using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelSequence2X3 : IfcRelConnects2X3 {
	private IfcProcess2X3 relatingProcess;
	private IfcProcess2X3 relatedProcess;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure2X3 timeLag;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSequenceEnum2X3? sequenceType;

	[EntityAttribute]
	public IfcProcess2X3 RelatingProcess {
		get { return relatingProcess; }
		set { relatingProcess = value;}
	}
	[EntityAttribute]
	public IfcProcess2X3 RelatedProcess {
		get { return relatedProcess; }
		set { relatedProcess = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure2X3 TimeLag {
		get { return timeLag; }
		set { timeLag = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSequenceEnum2X3? SequenceType {
		get { return sequenceType; }
		set { sequenceType = value;}
	}

}
}
