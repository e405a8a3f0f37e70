/// <summary>
/// A length adjustment of kind LayoutType.FloatValue that writes the given value straight to the
/// context target's length.
/// </summary>
internal sealed class FloatValueSetter : LengthAdjustment
{
	public FloatValueSetter(OperationContext context) : base(LayoutType.FloatValue, context)
	{
	}

	internal override void ApplyLength(float value)
	{
		GetContext().GetTarget().SetLength(value);
	}
}
