/// <summary>
/// Stores two target references, a slot index and two rectangles behind paired getters and setters
/// that do no checks.
/// </summary>
internal class PixelsRect {
	private LayoutMetrics2 primaryTarget;
	/// <summary>
	/// Zero until SetSlotIndex runs; no range is enforced.
	/// </summary>
	private int slotIndex;
	private BitmapData3 secondaryTarget;
	/// <summary>
	/// Both rectangles start as RectangleF.Empty, a zero-size rectangle at the origin, until set.
	/// </summary>
	private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
	private System.Drawing.RectangleF clipBounds = System.Drawing.RectangleF.Empty;

	public PixelsRect() {
	}

	internal LayoutMetrics2 GetPrimaryTarget() {
		return this.primaryTarget;
	}

	internal void SetPrimaryTarget(LayoutMetrics2 value) {
		this.primaryTarget = value;
	}

	/// <summary>
	/// RectangleF is a struct, so callers get a copy; edits to it apply only after SetBounds.
	/// </summary>
	internal System.Drawing.RectangleF GetBounds() {
		return this.bounds;
	}

	internal void SetBounds(System.Drawing.RectangleF value) {
		this.bounds = value;
	}

	internal System.Drawing.RectangleF GetClipBounds() {
		return this.clipBounds;
	}

	internal void SetClipBounds(System.Drawing.RectangleF value) {
		this.clipBounds = value;
	}

	internal int GetSlotIndex() {
		return this.slotIndex;
	}

	internal void SetSlotIndex(int value) {
		this.slotIndex = value;
	}

	internal BitmapData3 GetSecondaryTarget() {
		return this.secondaryTarget;
	}

	internal void SetSecondaryTarget(BitmapData3 value) {
		this.secondaryTarget = value;
	}
}
