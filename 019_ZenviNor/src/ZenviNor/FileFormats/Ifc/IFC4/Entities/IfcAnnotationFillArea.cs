using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAnnotationFillArea</strong><para>
	/// Area represented by a boundary curves, which is the outer boundary of the area. From this boundary parts may be removed to get the actual shape of this area. The holes to be
	/// removed are defined by a set of closed boundary curves, which are themselves included in this set of boundary curves.
	/// <para>A simple example is a circle with 3 holes:</para>  <para><U><B>Note:</B></U>&#x20;Using the <I>IfcAnnotationFillAreaOccurrence</I> with the <I>InnerBoundaries set to EMPTY</I> produces a plotted fill-area for
	/// the first/ main/ outer boundary<br></br>Using the <I>IfcAnnotationFillAreaOccurrence</I> with the <I>InnerBoundaries set to the list of inner-boundaries</I> produces
	/// the same plotted fill-area for the first/ main/ outer boundary and then erases the areas of the inner-boundaries from the plotted fill-area.</para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAnnotationFillArea4 : IfcGeometricRepresentationItem4
	{
		private IfcCurve4 outerBoundary;
		private IfcCollection<IfcCurve4> innerBoundaries;
		/// <summary>Interface description: <strong>OuterBoundary</strong><para>
		/// The boundary containing the area, which is filled by the defined hatching or crosshatching pattern.
		/// </para></summary>
		/// <remarks>
		/// <para>Boundary containing the area, which is filled by the defined hatching or crosshatching pattern. Its normal vector defines the Z axis of the 2D coordinate system for the hatch pattern to fill the area. The normal vector has to be set within the geometric context of the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAnnotationFillAreaOccurrence4" />.</para></remarks>
		[EntityAttribute]
		public IfcCurve4 OuterBoundary
		{
			get
			{
				return outerBoundary;
			}
			set
			{
				outerBoundary = value;
			}
		}
		/// <summary>Interface description: <strong>InnerBoundaries</strong><para>
		/// The optional inner boundaries specifying areas to be removed from the outer boundary and from the fill area.
		/// </para></summary>
		/// <remarks>
		/// <para>The optional inner boundaries specify areas within the outer boundary to be removed from the outer boundary and from the fill area. Areas of inner boundaries are not filled.</para></remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcCurve4))]
		public IfcCollection<IfcCurve4> InnerBoundaries
		{
			get
			{
				return innerBoundaries;
			}
			set
			{
				innerBoundaries = value;
			}
		}
	}
}
