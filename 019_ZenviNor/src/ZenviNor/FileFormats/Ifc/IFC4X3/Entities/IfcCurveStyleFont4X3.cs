using System;
using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// A curve font can be either a continuous font or can be defined using a repeated pattern of visible and invisible segments.
    /// 
    /// HISTORY: New entity in IFC2x2: Internal modification in IFC4: Attribute PredefinedFont removed, redundant with the new ObjectType attribute inherited from IfcPresentationItem. Attribute PatternList modelled as an inverse relationship with IfcCurveStyleFontPattern as one of the related direct attributes.
    ///
    /// Inherited Types: 
    /// 			IfcPresentationItem.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveStyleFont4X3 : IfcPresentationItem4X3
	{
		private IfcLabel4X3 _mName;
		[EntityAttribute]
		public IfcLabel4X3 Name { get { return _mName; } set { _mName = value; } }
		private IfcCollection<IfcCurveStyleFontPattern4X3> _mPatternList;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcCurveStyleFontPattern4X3))]
		public IfcCollection<IfcCurveStyleFontPattern4X3> PatternList { get { return _mPatternList; } set { _mPatternList = value; } }
	}
}
