/// <summary>
/// Splits a value into start and end parts. Stretch values set no parts, and Cover or Contain also
/// sets one of two keyword flags. A value whose code is 2 is read as a list: one item gives an Auto
/// end, and otherwise only the first two items are used. Any other value becomes both parts.
/// </summary>
internal sealed class PositionNode : StyleValueBase
{
	private ScopedElement start;
	private ScopedElement end;
	private bool isFirstKeyword;
	private bool isSecondKeyword;
	private PositionNode(ValueCodeBase value) : base(value)
	{
		if (this.IsStretchValue())
		{
			if (CssValues.CssValueSet.Cover == value)
			{
				this.isFirstKeyword = true;
				return;
			}
			if (CssValues.CssValueSet.Contain == value)
			{
				this.isSecondKeyword = true;
			}
		}
		else
		{
			if (this.GetValue().GetCode() == 2)
			{
				ValueList list = (ValueList)value;
				if (list.GetCount() == 1)
				{
					this.start = ScopedElement.Create(list[0]);
					this.end = ScopedElement.Create(CssValues.CssValueSet.Auto);
					return;
				}
				this.start = ScopedElement.Create(list[0]);
				this.end = ScopedElement.Create(list[1]);
				return;
			}
			else
			{
				// Start and end are the same object here.
				this.end = (this.start = ScopedElement.Create(value));
			}
		}
	}
	internal static PositionNode Create(ValueCodeBase value)
	{
		return new PositionNode(value);
	}

	public ScopedElement GetStart()
	{
		return this.start;
	}

	public ScopedElement GetEnd()
	{
		return this.end;
	}

	public bool IsFirstKeyword()
	{
		return this.isFirstKeyword;
	}

	public bool IsSecondKeyword()
	{
		return this.isSecondKeyword;
	}
}
