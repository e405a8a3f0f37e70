/*
 * Reads two offsets from the document's operands and applies them when a layer is written.
 * WriteLayer sets both zoom values to the view origin, then places coordinates at (offsetX,
 * -offsetY). WriteStyle does nothing.
 */
using Aspose.PSD.FileFormats.Ai;
internal sealed class PositionTransform : IAiDocumentWriter
{
	private bool isUpperCase;
	private float offsetX;
	private float offsetY;
	public float OffsetX()
	{
		return offsetX;
	}
	private void SetOffsetX(float value)
	{
		offsetX = value;
	}
	public float OffsetY()
	{
		return offsetY;
	}
	private void SetOffsetY(float value)
	{
		offsetY = value;
	}
	public void WriteDocument(AiDocument arguments, AiDocumentContext tos, string fontName, AiFormatVersion aiFormatVersion, ValueConverter nextObjects)
	{
		// The second operand becomes offsetX and the first becomes offsetY.
		IRendererBinder[] array = arguments.wlr(2);
		SetOffsetX(((ScalarFilterBase)array[1]).GetValue());
		SetOffsetY(((ScalarFilterBase)array[0]).GetValue());
		DetectUpperCase(fontName);
	}
	public void WriteStyle(IAttributeSetter op)
	{
	}
	public void WriteLayer(CanvasContext graphicState, IGraphicsState matrix)
	{
		graphicState.SetZoomX(graphicState.GetViewOrigin().X);
		graphicState.SetZoomY(graphicState.GetViewOrigin().Y);
		graphicState.SetCoordinateAbsolute(OffsetX(), -OffsetY(), false);
	}
	private void DetectUpperCase(string value)
	{
		// fontName must not be null. A name with no letters also counts as upper case, since
		// ToUpper leaves it unchanged.
		if (string.Equals(value.ToUpper(), value, System.StringComparison.Ordinal))
		{
			isUpperCase = true;
		}
		else
		{
			isUpperCase = false;
		}
	}
}
