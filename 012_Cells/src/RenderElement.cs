/*
 * Base class for drawable elements that store an offset and an RGB color. Each Render overload
 * wraps the color and a source, either a cell format or a cell plus image bytes, in a
 * SourceReference. It then calls the virtual Draw, adding the stored offset to the target's left
 * and top. Draw does nothing unless overridden.
 */
using System.Drawing;
using System.IO;
abstract class RenderElement
{
	private float offsetX;
	private float offsetY;
	private int red;
	private int green;
	private int blue;
	public virtual void Draw(SourceReference source, float left, float top, float width, float height)
	{
	}
	internal void SetOffset(float x, float y)
	{
		this.offsetX = x;
		this.offsetY = y;
	}
	internal void SetColor(int r, int g, int b)
	{
		this.red = r;
		this.green = g;
		this.blue = b;
	}
	internal void Render(CellRenderer2 renderer)
	{
		SourceReference source = new SourceReference(renderer.CellFormat.vcw(), this.red, this.green, this.blue);
		this.Draw(source, this.offsetX + renderer.Left, this.offsetY + renderer.Top, renderer.Width, renderer.Height);
	}
	[ToggleAttribute(true)]
	internal void Render(CellData cell, System.IO.MemoryStream image, System.Drawing.RectangleF bounds)
	{
		// MemoryStream.ToArray copies the whole stream regardless of its current position.
		SourceReference source = new SourceReference(cell, image.ToArray(), this.red, this.green, this.blue);
		this.Draw(source, this.offsetX + bounds.Left, this.offsetY + bounds.Top, bounds.Width, bounds.Height);
	}
}
