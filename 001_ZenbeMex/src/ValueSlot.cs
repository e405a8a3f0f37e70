/// <summary>
/// Layout element holding a numeric value together with active, visible and colour settings; new
/// instances start visible and active. Equality and the hash code use the base comparison plus only
/// the active flag and the value, so visibility and colour never affect either.
/// </summary>
internal sealed class ValueSlot : LayoutElement
{
	private double value;

	private bool isVisible = true;

	private bool isActive = true;

	private ColorValue color = new ColorValue(1, 255, 255, 255);

	public ValueSlot()
	{
	}

	internal override NodeKind6 Kind
	{
		get
		{
			return NodeKind6.ValueSlot;
		}
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}
		ValueSlot other = (ValueSlot)obj;
		// Values are compared through MathUtil.AreEqual rather than with exact equality.
		return other.IsActive() == IsActive() && MathUtil.AreEqual(other.GetValue(), GetValue());
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() ^ GetValue().GetHashCode() ^ IsActive().GetHashCode();
	}

	internal bool IsActive()
	{
		return isActive;
	}

	internal void SetActive(bool value)
	{
		isActive = value;
	}

	internal double GetValue()
	{
		return value;
	}

	internal void SetValue(double value)
	{
		this.value = value;
	}

	internal bool IsVisible()
	{
		return isVisible;
	}

	internal void SetVisible(bool value)
	{
		isVisible = value;
	}

	internal ColorValue GetColor()
	{
		return color;
	}

	internal void SetColor(ColorValue value)
	{
		color = value;
	}
}
