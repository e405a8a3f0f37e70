/*
 * Marks a shape representation as a geometrically bounded wireframe by reporting that item type,
 * and adds no data.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	[ComVisible(false)]
	public class StepGeometricallyBoundedWireframeShapeRepresentation : StepShapeRepresentation
	{
		public override StepItemType ItemType
		{
			get
			{
				return StepItemType.GeometricallyBoundedWireframeShapeRepresentation;
			}
		}
	}
}
