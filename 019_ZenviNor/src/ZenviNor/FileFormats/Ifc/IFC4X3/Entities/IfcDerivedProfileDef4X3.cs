using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// IfcDerivedProfileDef defines a profile derived from a predefined profile by applying a single transformation, comprising any uniform combination of translation, rotation, reflection and/or uniform scaling.
    /// 
    /// IFC Continuation:
    /// Editable attributes ParentProfile.ProfileName, ParentProfile.ProfileType and attribute Label shall be used to record the information captured by attribute ProfileName of the deprecated entity IfcDerivedProfileDef.
    /// 
    /// HISTORY: New entity in IFC4.
    ///
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcDerivedProfileDef4X3 : IfcProfileDef4X3, IParentLink, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		private IfcProfileDef4X3 _mParentProfile;
		[EntityAttribute]
		public IfcProfileDef4X3 ParentProfile { get { return _mParentProfile; } set { _mParentProfile = value; } }
		IProfileDefinition IParentLink.GetBase() { return ParentProfile; }
		private IfcCartesianTransformationOperator2D4X3 _mOperator;
		[EntityAttribute]
		public IfcCartesianTransformationOperator2D4X3 Operator { get { return _mOperator; } set { _mOperator = value; } }
		IOperatorSource IParentLink.GetSummary() { return Operator; }
		private IfcLabel4X3 _mLabel;
		[EntityAttribute]
		public IfcLabel4X3 Label { get { return _mLabel; } set { _mLabel = value; } }
	}
}
