/*
 * A base visitor that applies an OpenDocument object's own graphic style around its processing.
 * WriteContent saves the context's style, installs the object's style on the context and renderer,
 * then calls ProcessObject. OnAfterWrite calls OnLeaveObjectCore and then restores the saved
 * style.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal abstract class StyledObjectHandler : OdObjectVisitor {
	
	/// <summary>
	/// A single saved style, replaced each time an object with its own style is entered.
	/// </summary>
	private OdGraphicStyle previousStyle;
	
	protected StyledObjectHandler() {
	}
	
	protected abstract void ProcessObject(OdRasterizationContext context, OdObject item);
	
	protected override void WriteContent(OdRasterizationContext context, OdObject item) {
		OdStyledObject styledObject = (item as OdStyledObject);
		// Objects that are not styled are skipped entirely, including ProcessObject.
		if ((styledObject == null)) {
			return;
		}
		OdGraphicStyle style = styledObject.Style;
		if ((style != null)) {
			this.previousStyle = context.GetGraphicStyle();
			context.SetGraphicStyle(style);
			this.ApplyStyle(context.GetRasterizer(), style);
		}
		this.ProcessObject(context, item);
	}
	
	protected override void OnAfterWrite(OdRasterizationContext context, OdObject item) {
		// The hook runs while the object's style is still active.
		this.OnLeaveObjectCore(context, item);
		if ((this.previousStyle == null)) {
			return;
		}
		this.ApplyStyle(context.GetRasterizer(), this.previousStyle);
		context.SetGraphicStyle(this.previousStyle);
	}
	
	protected virtual void OnLeaveObjectCore(OdRasterizationContext context, OdObject item) {
	}
	
	/// <summary>
	/// Pushes the brush, pen, font and text color of a non-null style to the renderer.
	/// </summary>
	private void ApplyStyle(TextRenderer renderer, OdGraphicStyle style) {
		if ((style == null)) {
			return;
		}
		renderer.SetBrush(style.Brush);
		renderer.SetPen(style.Pen);
		renderer.SetFont(style.Font);
		renderer.SetLineIndex(style.TextColor);
	}
}
