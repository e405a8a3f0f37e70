using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelInteractionRequirements2X3 : IfcRelConnects2X3 {
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCountMeasure2X3 dailyInteraction;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 importanceRating;
	private IfcSpatialStructureElement2X3 locationOfInteraction;
	private IfcSpaceProgram2X3 relatedSpaceProgram;
	private IfcSpaceProgram2X3 relatingSpaceProgram;

	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCountMeasure2X3 DailyInteraction {
		get { return dailyInteraction; }
		set { dailyInteraction = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure2X3 ImportanceRating {
		get { return importanceRating; }
		set { importanceRating = value;}
	}
	[EntityAttribute]
	public IfcSpatialStructureElement2X3 LocationOfInteraction {
		get { return locationOfInteraction; }
		set { locationOfInteraction = value;}
	}
	[EntityAttribute]
	public IfcSpaceProgram2X3 RelatedSpaceProgram {
		get { return relatedSpaceProgram; }
		set { relatedSpaceProgram = value;}
	}
	[EntityAttribute]
	public IfcSpaceProgram2X3 RelatingSpaceProgram {
		get { return relatingSpaceProgram; }
		set { relatingSpaceProgram = value;}
	}

}
}
