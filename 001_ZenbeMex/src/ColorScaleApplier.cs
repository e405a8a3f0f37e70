/*
 * Sets the graphics state's stroke or fill colour from the operation's operands. ApplyColors picks
 * the stroke or fill colour space according to isStroking. It builds the colour from numeric
 * operands, or from a named pattern's colour when the space is a PositionElement. Nothing changes
 * when there are no operands or no colour can be built.
 */
using System.Drawing;

internal sealed class ColorScaleApplier : OperationBase2
{
	private readonly bool isStroking;

	public ColorScaleApplier(bool isStroking, OperationContext context)
		: base(LayoutType.SetColor, context, 0)
	{
		this.isStroking = isStroking;
	}

	internal override void ApplyColors()
	{
		if (this.GetOperands() == null)
		{
			return;
		}
		ArrayMapper colorSpace = (isStroking ? GetState().GetGraphicsState().GetStrokeColorSpace() : GetState().GetGraphicsState().GetFillColorSpace());
		ColorValue color = ((!(colorSpace is PositionElement)) ? FromComponents(colorSpace) : FromPattern());
		if (color != null)
		{
			if (isStroking)
			{
				GetState().GetGraphicsState().SetStrokeColor(color);
			}
			else
			{
				GetState().GetGraphicsState().SetFillColor(color);
			}
		}
	}

	private ColorValue FromComponents(ArrayMapper colorSpace)
	{
		int num;
		// Counts the leading operands that are IMatrixElement; the loop stops at the first operand
		// of any other kind.
		for (num = 0; num < this.GetOperands().Count && this.GetOperands()[num] is IMatrixElement; num++)
		{
		}
		// Accepts exactly as many numbers as the space has components, or three numbers for a
		// one-component space. In that second case only the first number is read, so operands 0.2,
		// 0.5, 0.8 give the array [0.2].
		if (colorSpace.ComponentCount == num || (colorSpace.ComponentCount == 1 && num == 3))
		{
			float[] array = new float[(int)colorSpace.ComponentCount];
			for (int i = 0; i < colorSpace.ComponentCount; i++)
			{
				array[i] = (float)((IMatrixElement)this.GetOperands()[i]).GetValue();
			}
			return ColorValue.FromColor(colorSpace.ToColor(array));
		}
		return null;
	}

	private ColorValue FromPattern()
	{
		// Only a first operand of type ErrorMessage is used as a pattern name; an unknown name or
		// a pattern without a colour gives null.
		if (this.GetOperands().Count > 0 && this.GetOperands()[0] is ErrorMessage name)
		{
			Color? patternColor = GetState().GetResources().GetPatterns().Find(name.GetName())?.GetColor();
			if (patternColor.HasValue)
			{
				return ColorValue.FromColor(patternColor.Value);
			}
		}
		return null;
	}
}
