/*
 * Takes four operands from the document, stores them as x, y, width and height when all are
 * numeric, then emits a closed rectangular path. The corners go out in the order (x, y), (x +
 * width, y), (x + width, y + height), (x, y + height), each pushed as two numeric values and
 * followed by a context.wlo call and a named context.wlq().WriteDocument call. The sequence opens
 * and closes with the same cursor state object and a call with the same operator name.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class ShapeBoundsOperator : AiObjectBase, IAiDocumentWriter
{
	private float x;

	private float y;

	private float width;

	private float height;

	public float X()
	{
		return x;
	}

	private void X(float value)
	{
		x = value;
	}

	public float Y()
	{
		return y;
	}

	private void Y(float value)
	{
		y = value;
	}

	public float Width()
	{
		return width;
	}

	private void Width(float value)
	{
		width = value;
	}

	public float Height()
	{
		return height;
	}

	private void Height(float value)
	{
		height = value;
	}

	public void WriteDocument(AiDocument document, AiDocumentContext context, string operatorName, AiFormatVersion version, ValueConverter converter)
	{
		IRendererBinder[] operands = document.wlr(4);
		// If any operand is not a real or integer, the fields keep their earlier values, zero on a
		// new instance, and the path is still written.
		if (AreAllNumeric(operands))
		{
			// The last operand is x and the first is height: operands 10, 20, 30, 40 give x 40, y
			// 30, width 20, height 10 and corners (40,30), (60,30), (60,40), (40,40).
			X(((ScalarFilterBase)operands[3]).GetValue());
			Y(((ScalarFilterBase)operands[2]).GetValue());
			Width(((ScalarFilterBase)operands[1]).GetValue());
			Height(((ScalarFilterBase)operands[0]).GetValue());
		}
		PointCursorState cursorState = new PointCursorState();
		context.wlo(cursorState);
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109492872), version, converter);
		NumericValueProperty moveX = new NumericValueProperty();
		moveX.Bind(new NumericValue3(X()));
		document.wlo(moveX);
		NumericValueProperty moveY = new NumericValueProperty();
		moveY.Bind(new NumericValue3(Y()));
		document.wlo(moveY);
		context.wlo(new AiVersionRecord());
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109490118), version, converter);
		NumericValueProperty topRightX = new NumericValueProperty();
		topRightX.Bind(new NumericValue3(X() + Width()));
		document.wlo(topRightX);
		NumericValueProperty topRightY = new NumericValueProperty();
		topRightY.Bind(new NumericValue3(Y()));
		document.wlo(topRightY);
		context.wlo(new AiGraphicState());
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109492265), version, converter);
		NumericValueProperty bottomRightX = new NumericValueProperty();
		bottomRightX.Bind(new NumericValue3(X() + Width()));
		document.wlo(bottomRightX);
		NumericValueProperty bottomRightY = new NumericValueProperty();
		bottomRightY.Bind(new NumericValue3(Y() + Height()));
		document.wlo(bottomRightY);
		context.wlo(new AiGraphicState());
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109492265), version, converter);
		NumericValueProperty bottomLeftX = new NumericValueProperty();
		bottomLeftX.Bind(new NumericValue3(X()));
		document.wlo(bottomLeftX);
		NumericValueProperty bottomLeftY = new NumericValueProperty();
		bottomLeftY.Bind(new NumericValue3(Y() + Height()));
		document.wlo(bottomLeftY);
		context.wlo(new AiGraphicState());
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109492265), version, converter);
		context.wlo(new StrokeCursor());
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109490088), version, converter);
		// The cursor state instance created at the start is reused for the closing call.
		context.wlo(cursorState);
		context.wlq().WriteDocument(document, context, StringTable.DecodeString(2109492872), version, converter);
	}

	/// <summary>
	/// Has no body, so no style attributes are set.
	/// </summary>
	public void WriteStyle(IAttributeSetter setter)
	{
	}

	/// <summary>
	/// Accepts only Real and Integer node types; an empty array counts as all numeric.
	/// </summary>
	private bool AreAllNumeric(IRendererBinder[] operands)
	{
		for (int i = 0; i < operands.Length; i++)
		{
			if (operands[i].hid() != AiNodeType.Real && operands[i].hid() != AiNodeType.Integer)
			{
				return false;
			}
		}
		return true;
	}

	public void WriteLayer(CanvasContext canvas, IGraphicsState state)
	{
	}
}
