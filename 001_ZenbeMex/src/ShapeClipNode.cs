/// <summary>
/// Layout element with set bounds tied to a floating image. It has content when there is no owner
/// or the owner has content, and visitors apply only in the owner's GraphicsContextState position
/// mode.
/// </summary>
internal sealed class ShapeClipNode : LayoutElement2 {
	readonly FloatingImage owner;

	public ShapeClipNode(FloatingImage owner, System.Drawing.RectangleF bounds) {
		Bounds(bounds);
		this.owner = owner;
	}

	public FloatingImage Owner() {
		return owner;
	}

	public override bool HasContent() {
		return Owner() == null || Owner().HasContent();
	}

	public override void Accept(NodeVisitor visitor) {
		if (Owner().GetPositionMode() == ItemState2.GraphicsContextState) {
			visitor.ApplyToNode(this);
		}
	}
}
