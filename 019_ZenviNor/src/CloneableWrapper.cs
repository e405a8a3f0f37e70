internal sealed partial class CloneableWrapper : NumericValue2
{
	/// <summary>
	/// Returns a new wrapper built from this wrapper's current value.
	/// </summary>
	internal override TypedValue Copy()
	{
		return new CloneableWrapper(this.GetValue());
	}

	protected override string FormatText()
	{
		return this.GetValue().ToString();
	}
}
