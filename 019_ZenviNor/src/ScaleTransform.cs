/// <summary>
/// Scales the point reached through the brush: X by Part4/Part3 and Y by Part2/Part1, multiplying
/// before dividing. With X 100, Part4 3 and Part3 2, X becomes 150. Non-ShortQuad elements throw.
/// </summary>
internal sealed class ScaleTransform : ProcessorBase2
{
	public override void Process(Element5 element, bool readValue, IRenderState state)
	{
		ShortQuad quad = element as ShortQuad;
		if (quad == null)
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		PixelPoint point = state.GetBrush().bfcg().dksb();
		point.SetX(point.GetX() * quad.Part4() / quad.Part3());
		point.SetY(point.GetY() * quad.Part2() / quad.Part1());
		state.GetBrush().bfcg().dksc(point);
	}
}
