using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// The IfcCurveStyleFontAndScaling allows the use of the curve fonts with scaling or font patterns with scaling that are defined in the model.
    /// 
    /// HISTORY: New entity in IFC2x2.
    ///
    /// Inherited Types: 
    /// 			IfcPresentationItem.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveStyleFontAndScaling4X3 : IfcPresentationItem4X3
	{
		private IfcLabel4X3 _mName;
		[EntityAttribute]
		public IfcLabel4X3 Name { get { return _mName; } set { _mName = value; } }
		private IfcCurveStyleFontSelect4X3 _mCurveStyleFont;
		[EntityAttribute]
		public IfcCurveStyleFontSelect4X3 CurveStyleFont { get { return _mCurveStyleFont; } set { _mCurveStyleFont = value; } }
		private IfcPositiveRatioMeasure4X3 _mCurveFontScaling;
		[EntityAttribute]
		public IfcPositiveRatioMeasure4X3 CurveFontScaling { get { return _mCurveFontScaling; } set { _mCurveFontScaling = value; } }
	}
}
