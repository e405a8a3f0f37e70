/*
 * Connection geometry that describes a connection by two curves, one on the relating element and
 * one on the related element. Each curve is held as an IfcCurveOrEdgeCurve value that its property
 * passes through unchanged.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionCurveGeometry : IfcConnectionGeometry
	{
		Types.IfcCurveOrEdgeCurve curveOnRelatingElement;
		Types.IfcCurveOrEdgeCurve curveOnRelatedElement;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcCurveOrEdgeCurve CurveOnRelatingElement { get { return curveOnRelatingElement; } set { curveOnRelatingElement = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcCurveOrEdgeCurve CurveOnRelatedElement { get { return curveOnRelatedElement; } set { curveOnRelatedElement = value; } }
	}
}
