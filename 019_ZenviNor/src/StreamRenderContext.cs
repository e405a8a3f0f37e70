/*
 * Holds drawing state for output to a stream: visibility, clipping, fill color, and a line width
 * that starts at 1. The first CreateRenderContext call creates one ValueWriter13 over the stream,
 * and later calls reuse it while returning a new ElementVisitor2 each time.
 */
using System.IO;

internal sealed class StreamRenderContext : EntityRegistryBase
{
	private ValueWriter13 writer;
	private Stream stream;

	private bool visible;

	private bool clipped;

	private ArgbColor3 fillColor;

	private float lineWidth;

	public StreamRenderContext(Stream s)
	{
		this.stream = s;
		SetLineWidth(1f);
	}

	public bool GetVisible()
	{
		return this.visible;
	}

	public void SetVisible(bool value)
	{
		this.visible = value;
	}

	public bool GetClipped()
	{
		return this.clipped;
	}

	public void SetClipped(bool value)
	{
		this.clipped = value;
	}

	public ArgbColor3 GetFillColor()
	{
		return this.fillColor;
	}

	public void SetFillColor(ArgbColor3 value)
	{
		this.fillColor = value;
	}

	public float GetLineWidth()
	{
		return this.lineWidth;
	}

	public void SetLineWidth(float value)
	{
		this.lineWidth = value;
	}

	public ValueWriter13 GetLayerRenderer()
	{
		return this.writer;
	}

	public ElementVisitor2 CreateRenderContext()
	{
		// GetLayerRenderer returns null until this first call has created the writer.
		if (writer == null)
		{
			writer = new ValueWriter13(this, stream);
		}

		return new ElementVisitor2(this);
	}
}
