/*
 * A layout node tied to a shape. Its placement starts from the shape's horizontal alignment and
 * can be replaced by SetKind.
 */
using System;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class SideExtension : LayoutNode
	{
		internal ShapeNode2 target;
		private Placement2 placement = Placement2.Center;
		internal SideExtension(Workbook workbook, LayoutCell cell, ShapeNode2 shape)
			: base(workbook, cell, ConfigSource.SideExtension)
		{
			target = shape;
			placement = ToPlacement(shape.GetHorizontalAlign());
		}
		private Placement2 ToPlacement(Alignment8 alignment)
		{
			// Only Left and Right map across; any other alignment gives Center.
			Placement2 result = Placement2.Center;
			switch (alignment)
			{
			case Alignment8.Left:
				result = Placement2.Left;
				break;
			case Alignment8.Right:
				result = Placement2.Right;
				break;
			}
			return result;
		}
		public Placement2 GetKind4()
		{
			return placement;
		}
		public void SetKind(Placement2 placement)
		{
			this.placement = placement;
		}
		public override bool Equals(object obj)
		{
			SideExtension other = obj as SideExtension;
			if (other == null)
			{
				return false;
			}
			// Equal only when the base comparison holds, the target is the same shape object, and
			// the placements match.
			if (base.Equals(obj) && target == other.target && GetKind4() == other.GetKind4())
			{
				return true;
			}
			return false;
		}
	}
}
