using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// An IfcCurveStyleFontPattern defines on line &quot;block&quot; out of a set of blocks defining together a curve font pattern. The lengths are length measures.
    /// 
    /// HISTORY: New entity in IFC2x2.
    ///
    /// Inherited Types: 
    /// 			IfcPresentationItem.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveStyleFontPattern4X3 : IfcPresentationItem4X3
	{
		private IfcLengthMeasure4X3 _mVisibleSegmentLength;
		[EntityAttribute]
		public IfcLengthMeasure4X3 VisibleSegmentLength { get { return _mVisibleSegmentLength; } set { _mVisibleSegmentLength = value; } }
		private IfcPositiveLengthMeasure4X3 _mInvisibleSegmentLength;
		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 InvisibleSegmentLength { get { return _mInvisibleSegmentLength; } set { _mInvisibleSegmentLength = value; } }
	}
}
