/*
 * Gathers text from a document's root node and later draws it on a canvas. WriteDocument first
 * classifies the given text by case. It then stores either a single string or, for an array root,
 * a sequence of strings and numbers. WriteLayer replays what was stored, drawing strings at the
 * canvas zoom position and using numbers to shift ZoomX. WriteStyle does nothing.
 */
using System;

internal sealed class TextLayerWriter : IAiDocumentWriter
{
	private string text;
	private bool mixedCase;
	private System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();
	public string GetText()
	{
		return this.text;
	}
	public void SetText(string value)
	{
		this.text = value;
	}
	public bool IsMixedCase()
	{
		return this.mixedCase;
	}
	public void SetMixedCase(bool value)
	{
		this.mixedCase = value;
	}
	public void WriteDocument(AiDocument document, AiDocumentContext context, string text, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter converter)
	{
		this.DetectCase(text);
		IRendererBinder root = document.GetRootBinder();
		if (this.IsMixedCase())
		{
			// For mixed case only a string root is used; any other root leaves the stored state
			// unchanged.
			if (root.Describe() == AiNodeType.String)
			{
				this.SetText((root as Binder).GetSourceName());
				return;
			}
		}
		else if (root.Describe() == AiNodeType.Array)
		{
			// Items are appended and nothing here clears the list, so a second call adds to the
			// items from the first call.
			IRendererBinder[] children = (root as CompositeNode2).GetChildren();
			for (int i = 0; i < children.Length; i++)
			{
				IRendererBinder child = children[i];
				if (child.Describe() == AiNodeType.String)
				{
					Binder binder = (child as Binder);
					this.items.Add(binder.GetSourceName());
				}
				if (child.Describe() == AiNodeType.Integer)
				{
					this.items.Add((child as GradientScalarAdapter).GetIndex());
				}
				if (child.Describe() == AiNodeType.Real)
				{
					this.items.Add((child as NumericValueProperty).NumericValue());
				}
			}
		}
	}
	public void WriteStyle(IAttributeSetter setter)
	{
	}
	public void WriteLayer(CanvasContext canvas, IGraphicsState state)
	{
		if (this.IsMixedCase())
		{
			canvas.DrawText(this.GetText(), new Aspose.PSD.PointF(canvas.GetZoomX(), canvas.GetZoomY()));
			return;
		}
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i] is string)
			{
				canvas.DrawText(this.items[i] as string, new Aspose.PSD.PointF(canvas.GetZoomX(), canvas.GetZoomY()));
			}
			else if (this.items[i] is int)
			{
				// Numbers shift ZoomX in thousandths. An integer 250 moves it by 0.25 before the
				// next string is drawn. Only int and float items shift it.
				canvas.SetZoomX(canvas.GetZoomX() + (int)this.items[i] / 1000f);
			}
			else if (this.items[i] is float)
			{
				canvas.SetZoomX(canvas.GetZoomX() + (float)this.items[i] / 1000f);
			}
		}
	}
	private void DetectCase(string text)
	{
		// ToUpper uses the current culture, while the comparison is ordinal. Text with no
		// lowercase letters, such as ABC or 123, counts as not mixed, and Abc counts as mixed.
		if (string.Equals(text.ToUpper(), text, System.StringComparison.Ordinal))
		{
			this.SetMixedCase(false);
			return;
		}
		this.SetMixedCase(true);
	}
}
