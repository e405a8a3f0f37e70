using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Definition from IFC2X3: An IfcDimensionCurve is a curve that locates and/or orients a dimension.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDimensionCurve : IfcAnnotationCurveOccurrence
	{
#region Validation
		private bool IsAnnotatedCurveOf(IfcTerminatorSymbol terminatorSymbol) {
			return terminatorSymbol.AnnotatedCurve != null && terminatorSymbol.AnnotatedCurve.Equals(this);
		}
#endregion

	}
}
