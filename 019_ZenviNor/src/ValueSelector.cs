internal sealed partial class ValueSelector : TypedWrapper
{
	private State secondary;

	private CssLength primary;

	/// <summary>
	/// Records which of the two values was set last. Setting one value does not clear the other, so
	/// the getter for the other still returns its earlier value.
	/// </summary>
	private bool isPrimary;

	/// <summary>
	/// Builds a new instance around the given coded value.
	/// </summary>
	internal static ValueSelector Create(CodedValue format)
	{
		CodedValue format2 = format;
		ValueSelector selector = new ValueSelector(format2);
		return selector;
	}

	public CssLength GetPrimary()
	{
		ValueSelector _ = this;
		CssLength result = _.primary;
		return result;
	}

	/// <summary>
	/// The setters are private, so only this class can change which value is active.
	/// </summary>
	private void SetPrimary(CssLength caretPoint)
	{
		primary = caretPoint;
		isPrimary = true;
	}

	public State GetSecondary()
	{
		ValueSelector _ = this;
		State result = _.secondary;
		return result;
	}

	private void SetSecondary(State caretRectangle)
	{
		secondary = caretRectangle;
		isPrimary = false;
	}

	public bool IsPrimary()
	{
		ValueSelector _ = this;
		bool result = _.isPrimary;
		return result;
	}
}
