using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelInteractionRequirements : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'DailyInteraction'. 
        /// </summary>
		[EntityField()]
		public IfcCountMeasure DailyInteraction
		{
			get {return this.dailyInteraction;}
			set {this.dailyInteraction = value;}
		}
		private IfcCountMeasure dailyInteraction;        /// <summary>
        /// Get/Set instance of 'ImportanceRating'. 
        /// </summary>
		[EntityField()]
		public IfcNormalisedRatioMeasure ImportanceRating
		{
			get {return this.importanceRating;}
			set {this.importanceRating = value;}
		}
		private IfcNormalisedRatioMeasure importanceRating;        /// <summary>
        /// Get/Set instance of 'LocationOfInteraction'. 
        /// </summary>
		[EntityField()]
		public IfcSpatialStructureElement LocationOfInteraction
		{
			get {return this.locationOfInteraction;}
			set {this.locationOfInteraction = value;}
		}
		private IfcSpatialStructureElement locationOfInteraction;        /// <summary>
        /// Get/Set instance of 'RelatedSpaceProgram'. 
        /// </summary>
		[EntityField()]
		public IfcSpaceProgram RelatedSpaceProgram
		{
			get {return this.relatedSpaceProgram;}
			set {this.relatedSpaceProgram = value;}
		}
		private IfcSpaceProgram relatedSpaceProgram;        /// <summary>
        /// Get/Set instance of 'RelatingSpaceProgram'. 
        /// </summary>
		[EntityField()]
		public IfcSpaceProgram RelatingSpaceProgram
		{
			get {return this.relatingSpaceProgram;}
			set {this.relatingSpaceProgram = value;}
		}
		private IfcSpaceProgram relatingSpaceProgram;
	} // end IfcRelInteractionRequirements
} // end namespace
