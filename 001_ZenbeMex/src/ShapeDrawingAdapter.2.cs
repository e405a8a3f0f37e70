/*
 * Adapts a ShapeBase to ShapeDrawingBase and answers size, link, wrap and visibility queries from
 * the source shape. The size starts as SizeInPoints and is refreshed through UpdateSize on each
 * Width or Height read. GetSize prefers the attributes with keys 4160 and 4161 when both are
 * positive. The locked, movable, composite and rotated answers are fixed constants.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Math;
using ZenbeMex.Markup;

internal sealed class ShapeDrawingAdapter : ShapeDrawingBase
{
	private readonly ZenbeMex.Drawing.ShapeBase sourceShape;

	internal ShapeDrawingAdapter(ZenbeMex.Drawing.ShapeBase shapeBase) {
		sourceShape = shapeBase;
		size = sourceShape.SizeInPoints;
	}

	/// <summary>
	/// Attaches only a shape that has neither a next nor a previous link; a shape already in a
	/// chain is silently ignored.
	/// </summary>
	internal override void AttachTo(LinkedShape b) {
		if (b.GetNextLink() != null || b.GetPreviousLink() != null)
			return;
		linkedShape = b;
	}

	/// <summary>
	/// Every read of Width or Height calls UpdateSize first, so it reflects the current source
	/// attributes.
	/// </summary>
	internal override double Width {
		get {
			this.UpdateSize();
			return size.Width;
		}
	}

	internal override double Height {
		get {
			this.UpdateSize();
			return size.Height;
		}
	}

	/// <summary>
	/// Both attribute values must be positive; for example width 72 with height 0 falls back to the
	/// base size.
	/// </summary>
	protected override SizeF GetSize() {
		double width = sourceShape.GetShapeAttributes().FetchDouble(4160);
		double height = sourceShape.GetShapeAttributes().FetchDouble(4161);
		if (width > 0.0 && height > 0.0)
			return new SizeF((float)width, (float)height);

		// At least width or height is empty.
		return base.GetSize();
	}

	/// <summary>
	/// Uses the same test as GetSize, so true here means GetSize uses the attribute values.
	/// </summary>
	internal override bool HasExplicitSize() {
		double width = sourceShape.GetShapeAttributes().FetchDouble(4160);
		double height = sourceShape.GetShapeAttributes().FetchDouble(4161);
		return width > 0 && height > 0;
	}

	internal override ZenbeMex.Node GetNode() {
		return sourceShape;
	}

	internal override bool IsInline {
		get {
			return sourceShape.IsInline;
		}
	}

	internal override bool IsImage() {
		return sourceShape.IsImage;
	}

	internal override bool IsFramed {
		get {
			return ShapeDrawingBase.HasFrame(sourceShape);
		}
	}

	/// <summary>
	/// Only Shape nodes can qualify, and only with an outline that exists, is visible and has a
	/// weight above zero.
	/// </summary>
	internal override bool HasVisibleOutline() {
		bool shapeIsDrawnObject = false;
		if(GetNode().NodeType == ZenbeMex.NodeType.Shape)
		{
			ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)GetNode();
			shapeIsDrawnObject = shape.GetOutline() != null
			                     && shape.GetOutline().IsVisible()
			                     && shape.GetOutline().GetWeight() > 0;
		}
		return shapeIsDrawnObject;
	}

	internal override bool IsHidden() {
		return sourceShape.Hidden;
	}

	internal override string GetHref() {
		return sourceShape.HRef;
	}

	internal override string GetTarget() {
		return sourceShape.Target;
	}

	/// <summary>
	/// Returns the same Target value as GetTarget.
	/// </summary>
	internal override string GetLinkTarget() {
		return sourceShape.Target;
	}

	internal override bool IsDecorative() {
		return sourceShape.IsDecorativeShape();
	}
	
	internal override bool IsWordArt() {
		return sourceShape.IsWordArt;
	}
	
	internal override bool IsLocked() {
		return false;
	}
	
	internal override bool IsMovable() {
		return true;
	}

	internal override bool IsComposite() {
		return false;
	}

	internal override bool IsRotated() {
		return false;
	}

	internal override ZenbeMex.Drawing.WrapType GetWrapType() {
		return sourceShape.WrapType;
	}
	
	internal override bool IsLayoutFixed() {
		return sourceShape.HasFixedLayout();
	}
}
