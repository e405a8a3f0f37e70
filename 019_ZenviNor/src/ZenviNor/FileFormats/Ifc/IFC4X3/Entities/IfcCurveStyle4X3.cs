using System;
using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// The curve style is used to specify the visual appearance of lines.
    /// 
    /// HISTORY: New entity in IFC2x2:  Internal modification in IFC4: Attribute CurveFont modelled as an inverse relationship with IfcCurveStyleFont as one of the related direct attributes.
    ///
    /// Inherited Types: 
    /// 			IfcPresentationStyle.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveStyle4X3 : IfcPresentationStyle4X3
	{
		private IfcCurveFontOrScaledCurveFontSelect4X3 _mCurveFont;
		[EntityAttribute]
		public IfcCurveFontOrScaledCurveFontSelect4X3 CurveFont { get { return _mCurveFont; } set { _mCurveFont = value; } }
		private IfcSizeSelect4X3 _mCurveWidth;
		[EntityAttribute]
		public IfcSizeSelect4X3 CurveWidth { get { return _mCurveWidth; } set { _mCurveWidth = value; } }
		private IfcColour4X3 _mCurveColour;
		[EntityAttribute]
		public IfcColour4X3 CurveColour { get { return _mCurveColour; } set { _mCurveColour = value; } }
		private IfcBoolean4X3 _mModelOrDraughting;
		[EntityAttribute]
		public IfcBoolean4X3 ModelOrDraughting { get { return _mModelOrDraughting; } set { _mModelOrDraughting = value; } }
	}
}
