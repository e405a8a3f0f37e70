/// <summary>
/// Expression holding a string literal, empty by default, that yields a runtime value from that
/// string. Cloning, equality and hashing combine the base state with the string.
/// </summary>
internal sealed class StringLiteralExpression : ColorConverter4
{
	private string value = string.Empty;

	internal override bool HasText()
	{
		return !StringHelper.IsValid(value);
	}

	internal StringLiteralExpression()
	{
	}

	internal StringLiteralExpression(string value)
	{
		this.value = value;
	}

	protected override ColorValue2 BuildRuntimeValue(IThemeResolver resolver)
	{
		return RuntimeValues.FromString(GetValue());
	}

	public override ColorConverter4 Clone()
	{
		StringLiteralExpression copy = new StringLiteralExpression();
		copy.SetValue(GetValue());
		CopyTo(copy);
		return copy;
	}

	public override bool Equals(object other)
	{
		if (!base.Equals(other))
		{
			return false;
		}
		return object.Equals(((StringLiteralExpression)other).GetValue(), GetValue());
	}

	public override int GetHashCode()
	{
		// The value must be non-null here: a null set through the constructor or SetValue makes
		// hashing throw, although Equals accepts it.
		return base.GetHashCode() ^ GetValue().GetHashCode();
	}

	public override ExpressionKind Kind()
	{
		return ExpressionKind.String;
	}

	internal string GetValue()
	{
		return value;
	}

	internal void SetValue(string value)
	{
		this.value = value;
	}
}
