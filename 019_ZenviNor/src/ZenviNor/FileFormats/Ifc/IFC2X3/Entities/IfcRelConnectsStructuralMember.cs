using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelConnectsStructuralMember : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingStructuralMember'. 
        /// </summary>
		[EntityField()]
		public IfcStructuralMember RelatingStructuralMember
		{
			get {return this.relatingStructuralMember;}
			set {this.relatingStructuralMember = value;}
		}
		private IfcStructuralMember relatingStructuralMember;        /// <summary>
        /// Get/Set instance of 'RelatedStructuralConnection'. 
        /// </summary>
		[EntityField()]
		public IfcStructuralConnection RelatedStructuralConnection
		{
			get {return this.relatedStructuralConnection;}
			set {this.relatedStructuralConnection = value;}
		}
		private IfcStructuralConnection relatedStructuralConnection;        /// <summary>
        /// Get/Set instance of 'AppliedCondition'. 
        /// </summary>
		[EntityField()]
		public IfcBoundaryCondition AppliedCondition
		{
			get {return this.appliedCondition;}
			set {this.appliedCondition = value;}
		}
		private IfcBoundaryCondition appliedCondition;        /// <summary>
        /// Get/Set instance of 'AdditionalConditions'. 
        /// </summary>
		[EntityField()]
		public IfcStructuralConnectionCondition AdditionalConditions
		{
			get {return this.additionalConditions;}
			set {this.additionalConditions = value;}
		}
		private IfcStructuralConnectionCondition additionalConditions;        /// <summary>
        /// Get/Set instance of 'SupportedLength'. 
        /// </summary>
		[EntityField()]
		public IfcLengthMeasure SupportedLength
		{
			get {return this.supportedLength;}
			set {this.supportedLength = value;}
		}
		private IfcLengthMeasure supportedLength;        /// <summary>
        /// Get/Set instance of 'ConditionCoordinateSystem'. 
        /// </summary>
		[EntityField()]
		public IfcAxis2Placement3D ConditionCoordinateSystem
		{
			get {return this.conditionCoordinateSystem;}
			set {this.conditionCoordinateSystem = value;}
		}
		private IfcAxis2Placement3D conditionCoordinateSystem;
	} // end IfcRelConnectsStructuralMember
} // end namespace
