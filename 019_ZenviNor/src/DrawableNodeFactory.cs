/// <summary>
/// Creates a color FillStyle3 carrying the element's Y and X DPI and adds it under the current
/// scope, entering the element's scope first when none is open; OnEnterElement enters scopes, and
/// __nabda2234e551bcefa1bfac8c calls Clear.
/// </summary>
internal sealed class DrawableNodeFactory : NestedScopeVisitor
{
	public override ImageSource CreateNode(PsdImage2 element)
	{
		FillStyle3 fillStyle = FillStyle3.Create(PaintType.Color);
		fillStyle.elti(0);
		fillStyle.eltk(0);
		fillStyle.eltm(element.GetDpiY());
		fillStyle.elto(element.GetDpiX());
		if (CurrentScope() == null)
		{
			EnterScope(element);
		}
		CurrentScope().AddChild(fillStyle);
		return fillStyle;
	}

	public override void OnEnterElement(PsdImage2 element)
	{
		EnterScope(element);
	}

	public override void __nabda2234e551bcefa1bfac8c(PsdImage2 element)
	{
		Clear();
	}
}
